/*
 * Reads and writes employee, department, station, brand and login-user data through hand-built
 * Oracle SQL. Each public method takes a dictionary of request values and appends optional WHERE
 * fragments to a StringBuilder. It adds a matching named Parameter or dictionary entry only for
 * the keys it finds, then passes the text and the value under StaticConstant.UNIQUE_FLAG to a
 * DBVairable query, page or update call. SaveEmployeeInfo and ModifyPassword begin their own
 * transaction from Gateway.Default, commit or roll back, and rethrow failures as
 * DataAccessException; SaveEmployeeInfo hands its transaction to SaveUser so user rows commit with
 * the employee. The three employee list queries share one organisation-tree filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// The methods keep nothing between calls: each one builds its own SQL text and parameter
    /// collection, and, where it writes in several steps, uses its own transaction or one passed in
    /// by the caller.
    /// </summary>
    public class DEmployeeMgr
    {
        #region 部门职位

        /// <summary>
        /// 查询部门职位树
        /// </summary>
        /// <returns></returns>
        public DataTable GetDeptPositionList(IDictionary<string, string> dic)
        {
            // Returns one row per enabled station with its enabled department; fullName joins the
            // two names with an underscore, so department 'Sales' and station 'Advisor' give
            // 'Sales_Advisor'. The station table is left-joined, but the t1.IS_ENABLE test sits in
            // the WHERE clause, so a department with no station row has null t1 columns and drops
            // out of the result.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT t.DEPT_ID,t.org_id, t.DEPT_NAME, t1.STATION_ID, t1.STATION_CODE, t1.STATION_NAME,t.dept_name||'_'||t1.station_name as fullName
                            FROM  T_MDM_ORG_DEPT t left join t_mdm_org_station t1 on t.dept_id=t1.dept_id  
                            where 1=1 and t1.IS_ENABLE='1' AND t.IS_ENABLE='1' ");
            // Each Parameter is added in the same block that appends its placeholder, so paraList
            // holds exactly the placeholders present in the final text; the names used are p0 and
            // p2.
            List<Parameter> paraList = new List<Parameter>();
            // Only the presence of the DEPT_ID key is tested, so a key holding an empty value
            // still adds the department filter; the parameter size is set to 36.
            if (dic.ContainsKey("DEPT_ID"))
            {
                strSql.Append("and t.dept_id = :p0 ");
                Parameter paraDeptid = new Parameter();
                paraDeptid.parameterName = "p0";
                paraDeptid.parameterSize = 36;
                paraDeptid.parameterValue = dic["DEPT_ID"];
                paraList.Add(paraDeptid);
            }

            // Only the presence of the key matters here; its value is never read. Both the station
            // and the department must then carry the flag value '1'.
            if(dic.ContainsKey("IS_DLR_STATION"))
            {
                strSql.Append("and t1.IS_DLR_STATION = '1' ");
                strSql.Append("and t.IS_DLR_DEPT = '1' ");
            }
            // Unlike DEPT_ID, the brand filter is skipped when the key is present but holds an
            // empty string, so callers can send the key blank to mean any brand.
            if (dic.ContainsKey("CAR_BRAND_CODE")&&dic["CAR_BRAND_CODE"]!="")
            {
                strSql.Append("and t.CAR_BRAND_CODE = :p2 ");
                Parameter paraDeptCode = new Parameter();
                paraDeptCode.parameterName = "p2";
                paraDeptCode.parameterSize = 150;
                paraDeptCode.parameterValue = dic["CAR_BRAND_CODE"];
                paraList.Add(paraDeptCode);
            }
            // The UNIQUE_FLAG entry is read with the indexer rather than checked with ContainsKey,
            // so it must be in dic for every call, as in every other method here that forwards it.
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }
        #endregion

        #region 人员角色

        /// <summary>
        /// 查询人员角色
        /// </summary>
        /// <returns></returns>
        public DataTable GetEmpRoleList(IDictionary<string, string> dic)
        {
            // Returns one row per user and role pair, reached through inner joins from user to
            // role_user to role to role_org, with the employee table left-joined for the name. A
            // user holding three roles gives three rows, and a role with several role_org rows
            // repeats further. The first DECODE turns role_org_type '0' or '1' into a label and
            // anything else into an empty value; the second labels codes '1' to '4' and maps every
            // other code to the catch-all label.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t3.emp_name,t4.role_name,t4.role_desc,t4.enabled, t5.role_org_type ,DECODE(t5.role_org_type,'0','系统全局角色','1','所属组织角色','') AS role_type_name,t5.org_realation_type,DECODE(t5.org_realation_type,'1','厂商','2','专营店','3','集团','4','供应商','组织') as realation_type_name from t_eap_sys_user t1 
                            inner join t_eap_sys_role_user t2 on t2.user_id=t1.user_id
                            left join t_mdm_org_employee t3 on t3.emp_id=t1.emp_id
                            inner join t_eap_sys_role t4 on t4.role_id=t2.role_id
                            inner join t_eap_sys_role_org t5 on t5.role_id=t2.role_id where  1=1  ");
            List<Parameter> paraList = new List<Parameter>();
            // Filtering on t3.emp_id needs a matched employee row, so when EMP_ID is given, users
            // without an employee record drop out even though t3 is left-joined.
            if (dic.ContainsKey("EMP_ID"))
            {
                strSql.Append(" and t3.emp_id = :emp_id ");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "emp_id";
                paraEmpid.parameterSize = 36;
                paraEmpid.parameterValue = dic["EMP_ID"];
                paraList.Add(paraEmpid);
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }
        #endregion

        #region 员工管理

        /// <summary>
        /// 查询人员列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetEmployeeList(IDictionary<string, string> dic)
        {
            // Builds one row per employee joined to the employee's manager (a self-join through
            // head_manager), department, user account, org info b1 and the org-tree table t7.
            // Brands and role names are each folded into one comma list by wm_concat. The t1
            // subquery picks one primary and one secondary station per employee with
            // min(decode(...)): rows ('1','A7'), ('1','A2') and ('2','B1') give station_id 'A2'
            // and sec_station_id 'B1'. epstatus labels IS_ENABLE '1' and '0'.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.dlr_id,t.emp_id,t.dept_id,t.dlr_code,t.emp_code,t.emp_name,t.birth_date,t.work_tel,t.mobile,t.gender_code
                            ,t.degree_code,t.person_addr,t.zip,t.email,t.fax,t.nationality_code,t.marriaged_code,t.native_place,t.school,
                            t.degreepro,t.skill_special,t.family_phone,t.second_man,t.second_man_tel,t.driver_date,t.nation_code,t.business_date,
                            t.employ_date,t.employ_type,t.politics_code,t.cred_type_code,t.cred_no,t.class,t3.dept_name,t.head_manager,
                            t2.emp_name as managerName, t1.station_id,t1.sec_station_id,t6.station_name,tbe.car_brand_code,
                            F_DB_GETLOOKVALUE('DB0022',t.gender_code,null) as genderName,tuser1.user_id,tuser1.user_name,tuser1.password as manager_password,decode(t.IS_ENABLE,'1','在职','0','离职') as epstatus,t.IS_ENABLE,
                            t7.ORG_TREE_ID ,t7.companyid,t.leave_date,b1.org_type,t.IS_FROZEN,urr.rolenames 
                            from t_mdm_org_employee t left join t_eap_sys_user t8 on t.emp_id = t8.emp_id
                            left join (select ru.user_id, wm_concat(ro.role_name) as rolenames from t_eap_sys_role ro,t_eap_sys_role_user ru where ro.role_id=ru.role_id group by ru.user_id) urr on urr.user_id=t8.user_id
                            left join t_mdm_org_info b1 on t.dlr_id=b1.link_id
                            left join t_mdm_org_employee t2 on t.head_manager=t2.emp_id
                            left join t_eap_sys_user tuser1 on t.emp_id=tuser1.emp_id
                            left join t_mdm_org_dept t3 on t.dept_id=t3.dept_id
                            left join (select wm_concat(s.car_brand_code) as car_brand_code,s.emp_id from t_mdm_org_employee_br s group by s.emp_id) tbe on tbe.emp_id=t.emp_id
                            left join (select  to_char(min(decode(t4.station_type, '1', t4.station_id,null))) as station_id,
                            to_char(min(decode(t4.station_type, '2', t4.station_id,null))) as sec_station_id,t4.emp_id
                            from t_mdm_org_employee_station t4 group by t4.emp_id) t1 on t.emp_id= t1.emp_id
                            left join t_mdm_org_station t6 on t1.station_id =t6.station_id 
                           inner join (select s2.link_id,s2.companyid,s2.org_belong_type,s2.ORG_TREE_ID from t_mdm_org_relation_real s2 ");
            // Opens t7, a UNION of two selects over t_mdm_org_relation_real. The first keeps rows
            // of org_belong_type '8' or '0' with their own link_id and companyid. The second keeps
            // type '1' rows and reports each row's link_id in the companyid column. The outer
            // WHERE then matches an employee either by department against a non-'1' row, or by any
            // type '1' row for the employee's company.
            List<Parameter> paraList = new List<Parameter>();
            // && binds tighter than ||, so the test reads (ORG_TREE_ID present and not "HOST") or
            // PV_ALSO_ONLY equal to "1". When it holds, comp2 lists the tree ids whose parent is
            // the given id, and a relation row passes only if it is that node or a direct child;
            // grandchildren are not reached. With ORG_TREE_ID "HOST" and no PV_ALSO_ONLY, no tree
            // restriction is applied. This is the only paraList entry for the :ORG_TREE_ID
            // placeholder that the following blocks repeat.
            if(dic.ContainsKey("ORG_TREE_ID")&&dic["ORG_TREE_ID"].ToString()!="HOST"||(dic.ContainsKey("PV_ALSO_ONLY")&&dic["PV_ALSO_ONLY"].ToString()=="1"))
            {
                strSql.Append(@" left join (select ttrel.ORG_TREE_ID from t_mdm_org_relation ttrel where ttrel.parent_org_tree_id=:ORG_TREE_ID) comp2
                                on s2.ORG_TREE_ID=comp2.ORG_TREE_ID  ");
                Parameter paraOrgTreeId = new Parameter();
                paraOrgTreeId.parameterName = "ORG_TREE_ID";
                paraOrgTreeId.parameterValue = dic["ORG_TREE_ID"];
                paraList.Add(paraOrgTreeId);
            }
            strSql.Append(@" where (s2.org_belong_type ='8' or s2.org_belong_type='0') ");
            // The same test guards every fragment that mentions comp2 or :ORG_TREE_ID. All four
            // copies must stay identical, or the text would name comp2 without its join or a
            // placeholder without its parameter.
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" || (dic.ContainsKey("PV_ALSO_ONLY") && dic["PV_ALSO_ONLY"].ToString() == "1"))
                strSql.Append(" and (comp2.ORG_TREE_ID is not null or s2.ORG_TREE_ID = :ORG_TREE_ID)");
            // The second branch repeats the comp2 join under its own scope, because a join inside
            // one UNION branch is not visible to the other. UNION also removes whole duplicate
            // rows across the two branches.
            strSql.Append(@" union select '' as link_id,s2.link_id as companyid,s2.org_belong_type,s2.ORG_TREE_ID from t_mdm_org_relation_real s2 ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST"||(dic.ContainsKey("PV_ALSO_ONLY")&&dic["PV_ALSO_ONLY"].ToString()=="1") )
                strSql.Append(@" left join (select ttrel.ORG_TREE_ID from t_mdm_org_relation ttrel where ttrel.parent_org_tree_id=:ORG_TREE_ID) comp2
                                on s2.ORG_TREE_ID=comp2.ORG_TREE_ID  ");
            strSql.Append(@" where (s2.org_belong_type ='1') ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" ||(dic.ContainsKey("PV_ALSO_ONLY")&&dic["PV_ALSO_ONLY"].ToString()=="1") )
                strSql.Append(" and (comp2.ORG_TREE_ID is not null or s2.ORG_TREE_ID = :ORG_TREE_ID)");
            // t7 is inner-joined on b1.org_id, so an employee whose dlr_id has no org_info row, or
            // whose company has no passing t7 row, is absent. An employee matching both a
            // department row and a type '1' row of its company yields one output row for each
            // matching t7 row.
            strSql.Append(@")t7 on b1.org_id=t7.companyid 
                           where 1=1 and ((t.dept_id=t7.link_id and t7.org_belong_type !='1' and t7.link_id is not null) 
                           or (t7.org_belong_type ='1')) ");
            // Each optional filter below applies only when its key is present and its value is not
            // blank after Trim, so a value of spaces acts like an absent key. POSITION_ID is
            // compared with the employee's own station_id column, not the primary station derived
            // in t1.
            if (dic.ContainsKey("POSITION_ID") && dic["POSITION_ID"].ToString().Trim().Length > 0)
            {
                strSql.Append("and t.station_id =:POSITION_ID ");
                Parameter paranaPOSITION_ID = new Parameter();
                paranaPOSITION_ID.parameterName = "POSITION_ID";
                paranaPOSITION_ID.parameterValue = dic["POSITION_ID"];
                paraList.Add(paranaPOSITION_ID);
            }
            // The value is wrapped in % on both sides, giving a substring match: "Wang" becomes
            // "%Wang%". Any % or _ typed by the user also acts as a LIKE wildcard.
            if (dic.ContainsKey("EMP_NAME") && dic["EMP_NAME"].ToString().Trim().Length > 0)
            {
                strSql.Append("and t.emp_name like :EMP_NAME ");
                Parameter paraEmpName = new Parameter();
                paraEmpName.parameterName = "EMP_NAME";
                paraEmpName.parameterValue = "%" + dic["EMP_NAME"] + "%";
                paraList.Add(paraEmpName);
            }
            // Matches against the login user name from tuser1, so employees without a user row
            // never pass this filter.
            if (dic.ContainsKey("USER_NAME") && dic["USER_NAME"].ToString().Trim().Length > 0)
            {
                strSql.Append("and tuser1.user_name like :USER_NAME ");
                Parameter paraUserName = new Parameter();
                paraUserName.parameterName = "USER_NAME";
                paraUserName.parameterValue = "%" + dic["USER_NAME"] + "%";
                paraList.Add(paraUserName);
            }
            if (dic.ContainsKey("DEPT_NAME") && dic["DEPT_NAME"].ToString().Trim().Length > 0)
            {
                strSql.Append("and t3.dept_name like :DEPT_NAME ");
                Parameter paraDeptName = new Parameter();
                paraDeptName.parameterName = "DEPT_NAME";
                paraDeptName.parameterValue = "%" + dic["DEPT_NAME"] + "%";
                paraList.Add(paraDeptName);
            }
            // Without this key, both enabled and disabled employees are listed; the two paged
            // variants below fix is_enable to '1' instead.
            if (dic.ContainsKey("IS_ENABLE") && dic["IS_ENABLE"].ToString().Trim().Length > 0)
            {
                strSql.Append("and t.IS_ENABLE=:IS_ENABLE ");
                Parameter paraIsEnable = new Parameter();
                paraIsEnable.parameterName = "IS_ENABLE";
                paraIsEnable.parameterValue = dic["IS_ENABLE"];
                paraList.Add(paraIsEnable);
            }
            // Compares the org_type of the employee's dealer org-info row b1, which is the same
            // row that links the employee to t7.
            if (dic.ContainsKey("ORG_TYPE") && dic["ORG_TYPE"].ToString().Trim().Length > 0)
            {
                strSql.Append("and b1.org_type=:ORG_TYPE ");
                Parameter paraOrgType = new Parameter();
                paraOrgType.parameterName = "ORG_TYPE";
                paraOrgType.parameterValue = dic["ORG_TYPE"];
                paraList.Add(paraOrgType);
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }

        /// <summary>
        /// 判断员工编码是否存在
        /// </summary>
        /// <param name="dic">员工编码</param>
        /// <returns></returns>
        public bool isExitEmplooyCode(IDictionary<string, string> dic)
        {
            // Returns true when another employee already holds EMP_CODE; EMP_CODE must be in dic.
            // When EMP_ID is non-empty, that employee is excluded, so saving an existing employee
            // with an unchanged code does not count itself. Example: code E01 held only by
            // employee X gives count 0 (false) when called with EMP_ID X, and count 1 (true) when
            // called without it.
            DataTable dt = new DataTable();
            List<Parameter> paraList = new List<Parameter>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) con from t_mdm_org_employee t where 1=1 ");
            // The code parameter is added before branching because both branches bind :EMP_CODE;
            // only the edit branch adds :EMP_ID.
            Parameter paraEmpCode = new Parameter();
            paraEmpCode.parameterName = "EMP_CODE";
            paraEmpCode.parameterValue = dic["EMP_CODE"].ToString();
            paraList.Add(paraEmpCode);
            if (dic.ContainsKey("EMP_ID") && dic["EMP_ID"] != string.Empty)
            {
                strSql.Append(" and t.emp_code=:EMP_CODE and t.emp_id != :EMP_ID ");
                Parameter paraEmpId = new Parameter();
                paraEmpId.parameterName = "EMP_ID";
                paraEmpId.parameterValue = dic["EMP_ID"].ToString();
                paraList.Add(paraEmpId);
            }
            else
            {
                strSql.Append(" and t.emp_code=:EMP_CODE ");
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            // count(*) without GROUP BY always yields one row, so this check only guards against
            // an empty table from the access layer. The alias con is read as "CON" because Oracle
            // upper-cases unquoted aliases.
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
        /// 判断登录帐号是否存在
        /// </summary>
        /// <param name="dic">登录帐号</param>
        /// <returns></returns>
        public bool isExitUserName(IDictionary<string, string> dic)
        {
            // The match is case-insensitive: the parameter is upper-cased in C# and the column
            // with upper(), so "admin" against a stored "Admin" compares "ADMIN" with "ADMIN" and
            // returns true. USER_ID is upper-cased the same way, so the user being edited is
            // excluded from its own check.
            DataTable dt = new DataTable();
            List<Parameter> paraList = new List<Parameter>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) con from t_eap_sys_user t where 1=1 ");
            Parameter paraUserName = new Parameter();
            paraUserName.parameterName = "USER_NAME";
            paraUserName.parameterValue = dic["USER_NAME"].ToString().ToUpper();
            paraList.Add(paraUserName);
            // An empty USER_ID is treated like a missing one, giving the plain existence check
            // used when creating a user.
            if (dic.ContainsKey("USER_ID") && dic["USER_ID"] != string.Empty)
            {
                strSql.Append(" and upper(t.user_name)=:USER_NAME and upper(t.user_id) != :USER_ID ");
                Parameter paraUserId = new Parameter();
                paraUserId.parameterName = "USER_ID";
                paraUserId.parameterValue = dic["USER_ID"].ToString().ToUpper();
                paraList.Add(paraUserId);
            }
            else
            {
                strSql.Append(" and upper(t.user_name)=:USER_NAME ");
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            // As in isExitEmplooyCode, the count query yields a single row whose CON value decides
            // the result; any count above zero means the name is taken.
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
        /// 查询人员分页列表
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> GetEmployeeListByPage(IDictionary<string, string> dic)
        {
            // Uses the same org-tree filter as GetEmployeeList but lists only enabled employees,
            // with fewer columns and no role or status labels, and returns a page. Its
            // primary-station DECODE adds a null,t4.station_id pair, and because DECODE treats two
            // nulls as equal, rows with a null station_type also count as primary. Example: rows
            // (null,'A4') and ('1','A9') give station_id 'A4'.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.dlr_id,t.emp_id,t.dept_id,t.dlr_code,t.emp_code,t.emp_name,t.birth_date,t.work_tel,t.mobile,t.gender_code
                            ,t.degree_code,t.person_addr,t.zip,t.email,t.fax,t.nationality_code,t.marriaged_code,t.native_place,t.school,
                            t.degreepro,t.skill_special,t.family_phone,t.second_man,t.second_man_tel,t.driver_date,t.nation_code,t.business_date,
                            t.employ_date,t.employ_type,t.politics_code,t.cred_type_code,t.cred_no,t.class,t3.dept_name,t.head_manager,
                            t2.emp_name as managerName, t1.station_id,t1.sec_station_id,t6.station_name,tbe.car_brand_code,
                            F_DB_GETLOOKVALUE('DB0022',t.gender_code,null) as genderName,tuser1.user_id,tuser1.user_name,tuser1.password as manager_password
                            from t_mdm_org_employee t left join t_eap_sys_user t8 on t.emp_id = t8.emp_id
                            left join t_mdm_org_employee t2 on t.head_manager=t2.emp_id
                            left join t_mdm_org_info b1 on t.dlr_id=b1.link_id
                            left join t_eap_sys_user tuser1 on t.emp_id=tuser1.emp_id
                            left join t_mdm_org_dept t3 on t.dept_id=t3.dept_id
                            left join (select wm_concat(s.car_brand_code) as car_brand_code,s.emp_id from t_mdm_org_employee_br s group by s.emp_id) tbe on tbe.emp_id=t.emp_id
                            left join (select  to_char(min(decode(t4.station_type, '1', t4.station_id,null,t4.station_id,null))) as station_id,
                            to_char(min(decode(t4.station_type, '2', t4.station_id,null))) as sec_station_id,t4.emp_id
                            from t_mdm_org_employee_station t4 group by t4.emp_id) t1 on t.emp_id= t1.emp_id
                            left join t_mdm_org_station t6 on t1.station_id =t6.station_id
                           inner join (select s2.link_id,s2.companyid,s2.org_belong_type,s2.ORG_TREE_ID from t_mdm_org_relation_real s2 ");
            List<Parameter> paraList = new List<Parameter>();
            // Same condition as in GetEmployeeList, repeated for each comp2 and :ORG_TREE_ID
            // fragment; all four copies must be changed together.
            if(dic.ContainsKey("ORG_TREE_ID")&&dic["ORG_TREE_ID"].ToString()!="HOST"||(dic.ContainsKey("PV_ALSO_ONLY")&&dic["PV_ALSO_ONLY"].ToString()=="1"))
            {
                strSql.Append(@" left join (select ttrel.ORG_TREE_ID from t_mdm_org_relation ttrel where ttrel.parent_org_tree_id=:ORG_TREE_ID) comp2
                                on s2.ORG_TREE_ID=comp2.ORG_TREE_ID  ");
                Parameter paraOrgTreeId = new Parameter();
                paraOrgTreeId.parameterName = "ORG_TREE_ID";
                paraOrgTreeId.parameterValue = dic["ORG_TREE_ID"];
                paraList.Add(paraOrgTreeId);
            }
            strSql.Append(@" where (s2.org_belong_type ='8' or s2.org_belong_type='0') ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" || (dic.ContainsKey("PV_ALSO_ONLY") && dic["PV_ALSO_ONLY"].ToString() == "1"))
                strSql.Append(" and (comp2.ORG_TREE_ID is not null or s2.ORG_TREE_ID = :ORG_TREE_ID)");
            strSql.Append(@" union select '' as link_id,s2.link_id as companyid,s2.org_belong_type,s2.ORG_TREE_ID from t_mdm_org_relation_real s2 ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST"||(dic.ContainsKey("PV_ALSO_ONLY")&&dic["PV_ALSO_ONLY"].ToString()=="1"))
                strSql.Append(@" left join (select ttrel.ORG_TREE_ID from t_mdm_org_relation ttrel where ttrel.parent_org_tree_id=:ORG_TREE_ID) comp2
                                on s2.ORG_TREE_ID=comp2.ORG_TREE_ID  ");
            strSql.Append(@" where (s2.org_belong_type ='1') ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" || (dic.ContainsKey("PV_ALSO_ONLY") && dic["PV_ALSO_ONLY"].ToString() == "1"))
                strSql.Append(@" and (comp2.ORG_TREE_ID is not null or s2.ORG_TREE_ID = :ORG_TREE_ID)");
            // Here the outer WHERE starts with t.is_enable='1' instead of 1=1, which is the only
            // row-level difference from GetEmployeeList's filter before the optional conditions.
            strSql.Append(@")t7 on b1.org_id=t7.companyid 
                           where t.is_enable='1' and ((t.dept_id=t7.link_id and t7.org_belong_type !='1' and t7.link_id is not null) 
                           or (t7.org_belong_type ='1')) ");
            // As in GetEmployeeList, this compares the employee's own station_id column, and a
            // blank value after Trim adds no filter.
            if (dic.ContainsKey("POSITION_ID") && dic["POSITION_ID"].ToString().Trim().Length > 0)
            {
                strSql.Append("and t.station_id =:POSITION_ID ");
                Parameter paranaPOSITION_ID = new Parameter();
                paranaPOSITION_ID.parameterName = "POSITION_ID";
                paranaPOSITION_ID.parameterValue = dic["POSITION_ID"];
                paraList.Add(paranaPOSITION_ID);
            }
            // The name filter is a substring LIKE, so "Li" becomes "%Li%".
            if (dic.ContainsKey("EMP_NAME") && dic["EMP_NAME"].ToString().Trim().Length > 0)
            {
                if (dic.ContainsKey("EMP_NAME").ToString().Trim().Length > 0)
                {
                    strSql.Append("and t.emp_name like :EMP_NAME ");
                    Parameter paraEmpName = new Parameter();
                    paraEmpName.parameterName = "EMP_NAME";
                    paraEmpName.parameterValue = "%" + dic["EMP_NAME"] + "%";
                    paraList.Add(paraEmpName);
                }
            }
            // PAGE_NO and PAGE_COUNT must be present; they are trimmed and parsed with int.Parse,
            // so " 2 " becomes 2, and a non-numeric value throws FormatException before the query
            // runs. The dictionary returned is whatever QueryPageDataByVairable produces.
            return DBVairable.QueryPageDataByVairable(strSql.ToString(), int.Parse(dic["PAGE_NO"].ToString().Trim()), paraList, dic[StaticConstant.UNIQUE_FLAG], null, int.Parse(dic["PAGE_COUNT"].ToString().Trim()));
        }

        /// <summary>
        /// 新增/修改员工
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveEmployeeInfo(IDictionary<string, string> dic)
        {
            // Saves one employee and its related rows in a single transaction: a non-empty EMP_ID
            // updates that employee, and anything else creates a new one. result is overwritten by
            // each statement, then set to 1 after commit. Callers therefore see 1 on success or a
            // DataAccessException on failure, never a row count.
            int result = 0; int result2 = 0;
            StringBuilder sql = new StringBuilder();
            // The transaction is begun before the try, so a failure to begin is not caught by the
            // rollback handler below. Every write passes tran, but the sequence query on the
            // create path does not and is not part of it.
            System.Data.Common.DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                if (dic.ContainsKey("EMP_ID") && dic["EMP_ID"] != string.Empty)
                {
                    //修改
                    if (dic.ContainsKey("lis")&& dic["lis"] != string.Empty)
                    {
                        // Replaces the employee's warehouse links by deleting all of them and
                        // inserting one row per comma-separated id, each with a new GUID. "W1,,W2"
                        // splits with RemoveEmptyEntries into W1 and W2, giving two rows. When
                        // "lis" is missing or empty this block is skipped and the existing links
                        // stay as they were.
                        IDictionary<string, string> rel_para = new Dictionary<string, string>();
                        rel_para["EMP_ID"] = dic["EMP_ID"].ToString();
                        result2 += DBVairable.UpdateDataByVairableWithTrans("DELETE T_MDM_EMP_WAREHOUSE_REL WHERE EMP_ID = :EMP_ID", rel_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        string[] lis = dic["lis"].ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < lis.Length; i++)
                        {
                            // rel_para is reused across iterations and cleared each time, so no
                            // key from the delete or the previous row reaches the next insert.
                            rel_para.Clear();
                            rel_para["EMP_WAREHOUSE_ID"] = StringHelper.GetGUID();
                            rel_para["EMP_ID"] = dic["EMP_ID"].ToString();
                            rel_para["WAREHOUSE_ID"] = lis[i].ToString();
                            rel_para["CREATOR"] = dic["CREATOR"];
                            rel_para["MODIFIER"] = dic["MODIFIER"];
                            DBVairable.UpdateDataByVairableWithTrans(@"insert into T_MDM_EMP_WAREHOUSE_REL
                                      (EMP_WAREHOUSE_ID,
                                       EMP_ID,
                                       WAREHOUSE_ID,
                                       CREATOR,
                                       MODIFIER
                                       )
                                    values
                                      (:EMP_WAREHOUSE_ID,
                                       :EMP_ID,
                                       :WAREHOUSE_ID,
                                       :CREATOR,
                                       :MODIFIER)
                                    ", rel_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        }
                    }
                    // The key list must cover every placeholder in the UPDATE below. HEAD_ID feeds
                    // head_manager, POSITION_ID feeds the STATION_ID column, and EMP_ID drives the
                    // WHERE. Date fields go through to_date with 'yyyy-mm-dd hh24:mi:ss', so their
                    // strings must follow that year-month-day, 24-hour pattern.
                    IDictionary<string, string> para = ObjectExtentions.DicFilterToNew(dic, @"DEPT_ID,DLR_CODE,EMP_CODE,EMP_NAME,BIRTH_DATE,WORK_TEL,
                                                                                            MOBILE,GENDER_CODE,DEGREE_CODE,PERSON_ADDR,ZIP,EMAIL,FAX,NATIONALITY_CODE,
                                                                                           MARRIAGED_CODE,NATIVE_PLACE,SCHOOL,DEGREEPRO,FAMILY_PHONE,SECOND_MAN,  
                                                                                           SECOND_MAN_TEL,DRIVER_DATE,NATION_CODE,BUSINESS_DATE,
                                                                                            EMPLOY_DATE,IS_DRIVER,EMPLOY_TYPE,POLITICS_CODE,CRED_TYPE_CODE,       
                                                                                           CRED_NO,CLASS,MODIFIER,DLR_ID,HEAD_ID,IS_ENABLE,LEAVE_DATE,EMP_ID,POSITION_ID,IS_FROZEN");
                    sql.Append(@"update t_mdm_org_employee t set t.DEPT_ID=:DEPT_ID,t.dlr_code=:DLR_CODE,t.emp_code=:EMP_CODE,t.emp_name=:EMP_NAME,t.birth_date=to_date(:BIRTH_DATE,'yyyy-mm-dd hh24:mi:ss'),t.work_tel=:WORK_TEL,
                                t.mobile=:MOBILE,t.gender_code=:GENDER_CODE,t.degree_code=:DEGREE_CODE,t.person_addr=:PERSON_ADDR,t.zip=:ZIP,t.email=:EMAIL,t.fax=:FAX,t.nationality_code=:NATIONALITY_CODE,                            
                                   t.marriaged_code=:MARRIAGED_CODE,t.native_place=:NATIVE_PLACE,t.school=:SCHOOL,t.degreepro=:DEGREEPRO,t.family_phone=:FAMILY_PHONE,t.second_man=:SECOND_MAN,
                                t.second_man_tel=:SECOND_MAN_TEL,t.driver_date=to_date(:DRIVER_DATE,'yyyy-mm-dd hh24:mi:ss'),t.nation_code=:NATION_CODE,t.business_date=to_date(:BUSINESS_DATE,'yyyy-mm-dd hh24:mi:ss'),
                                t.employ_date=to_date(:EMPLOY_DATE,'yyyy-mm-dd hh24:mi:ss'),t.is_driver=:IS_DRIVER,t.employ_type=:EMPLOY_TYPE,t.politics_code=:POLITICS_CODE,t.cred_type_code=:CRED_TYPE_CODE,
                                t.cred_no=:CRED_NO,t.class=:CLASS,t.modifier=:MODIFIER,t.dlr_id=:DLR_ID,t.head_manager=:HEAD_ID,t.IS_ENABLE=:IS_ENABLE,t.leave_date=to_date(:LEAVE_DATE,'yyyy-mm-dd hh24:mi:ss'),
                                t.STATION_ID=:POSITION_ID,t.IS_FROZEN=:IS_FROZEN    
                                where t.emp_id=:EMP_ID");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                    //person_station
                    StringBuilder station_Sql = new StringBuilder();
                    // The primary station is saved as an upsert on emp_id with station_type '1':
                    // try an update, and insert only when nothing was updated. An employee with no
                    // type '1' row gets an insert; one with such a row just has its station
                    // changed. When POSITION_ID is missing or empty, the station rows are left
                    // untouched.
                    IDictionary<string, string> station_para = new Dictionary<string, string>();
                    //正职
                    if (dic.ContainsKey("POSITION_ID") && dic["POSITION_ID"] != "")
                    {
                        station_Sql.Append("update t_mdm_org_employee_station t set t.station_id=:STATION_ID,t.modifier=:MODIFIER\r\n                                 where t.emp_id=:EMP_ID and t.station_type=:STATION_TYPE");
                        station_para["EMP_ID"] = dic["EMP_ID"];
                        if (dic.ContainsKey("POSITION_ID"))
                            station_para["STATION_ID"] = dic["POSITION_ID"];
                        else
                            station_para["STATION_ID"] = "";
                        station_para["MODIFIER"] = dic["MODIFIER"];
                        station_para["STATION_TYPE"] = "1";
                        result = DBVairable.UpdateDataByVairableWithTrans(station_Sql.ToString(), station_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        // Zero affected rows means no type '1' row exists yet for this employee,
                        // so the insert below creates it.
                        if (result == 0)
                        {
                            station_Sql.Clear();
                            // The insert fills its ids with sys_guid() and its timestamps with
                            // sysdate, sets IS_ENABLE to 1, and reads SDP_USER_ID and SDP_ORG_ID
                            // from the SDP_CONTEXT session context, with nvl substituting fixed
                            // fallbacks when those are null.
                            station_Sql.Append(@"insert into t_mdm_org_employee_station(emp_station_id,emp_id,station_id,creator,modifier,station_type,CREATED_DATE,LAST_UPDATED_DATE,IS_ENABLE,SDP_USER_ID,SDP_ORG_ID,UPDATE_CONTROL_ID)
                                values(sys_guid(),:EMP_ID,:POSITION_ID,:CREATOR,:MODIFIER,:STATION_TYPE,sysdate,sysdate,1,nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2'),sys_guid())");
                            // station_para is rebuilt because the insert binds POSITION_ID,
                            // CREATOR and STATION_TYPE, not the STATION_ID name used by the
                            // update, and CREATOR must now be present in dic.
                            station_para.Clear();
                            station_para["EMP_ID"] = dic["EMP_ID"];
                            if (dic.ContainsKey("POSITION_ID"))
                                station_para["POSITION_ID"] = dic["POSITION_ID"];
                            else
                                station_para["POSITION_ID"] = "";
                            station_para["CREATOR"] = dic["CREATOR"];
                            station_para["MODIFIER"] = dic["MODIFIER"];
                            station_para["STATION_TYPE"] = "1";
                            if (!string.IsNullOrEmpty(station_para["POSITION_ID"].ToString()))
                            {
                                result = DBVairable.UpdateDataByVairableWithTrans(station_Sql.ToString(), station_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                            }
                        }
                    }
                    //兼职
                    if (dic.ContainsKey("SEC_POSITION_ID") && dic["SEC_POSITION_ID"] != string.Empty)
                    {
                        // Secondary positions use replace semantics: delete every type '2' row for
                        // the employee, then insert one per comma-separated id. "S1,S2" gives two
                        // rows with station_type '2'. A missing or empty SEC_POSITION_ID skips the
                        // block, so the existing secondary rows remain.
                        IDictionary<string, string> sec_para = new Dictionary<string, string>();
                        sec_para["EMP_ID"] = dic["EMP_ID"].ToString();
                        // The delete is limited to STATION_TYPE='2', so the primary row written
                        // above is not removed.
                        result2 += DBVairable.UpdateDataByVairableWithTrans("DELETE t_mdm_org_employee_station WHERE STATION_TYPE='2' and emp_id = :EMP_ID", sec_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        string[] lis = dic["SEC_POSITION_ID"].ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < lis.Length; i++)
                        {
                            sec_para.Clear();
                            sec_para["EMP_ID"] = dic["EMP_ID"].ToString();
                            sec_para["STATION_ID"] = lis[i].ToString();
                            sec_para["CREATOR"] = dic["CREATOR"].ToString();
                            sec_para["MODIFIER"] = dic["MODIFIER"].ToString();
                            DBVairable.UpdateDataByVairableWithTrans(@"insert into t_mdm_org_employee_station
                                      (emp_station_id,
                                       emp_id,
                                       station_id,
                                       creator,
                                       modifier,
                                       station_type,
                                       CREATED_DATE,
                                       LAST_UPDATED_DATE,
                                       IS_ENABLE,
                                       SDP_USER_ID,
                                       SDP_ORG_ID,
                                       UPDATE_CONTROL_ID)
                                    values
                                      (sys_guid(),
                                       :EMP_ID,
                                       :STATION_ID,
                                       :CREATOR,
                                       :MODIFIER,
                                       '2',
                                       sysdate,
                                       sysdate,
                                       1,
                                       nvl(SYS_CONTEXT('SDP_CONTEXT', 'userid'), '88888'),
                                       nvl(SYS_CONTEXT('SDP_CONTEXT', 'orgid'), '2'),
                                       sys_guid())
                                    ", sec_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        }
                    }
                    //brand
                    if (dic.ContainsKey("BRAND_CODE") && dic["BRAND_CODE"] != string.Empty)
                    {
                        // Brands are replaced the same way: delete every brand row for the
                        // employee, then insert one row for each column_value that the STR2VARLIST
                        // table function yields from BRAND_CODE. station_para is reassigned for
                        // each statement rather than kept.
                        sql.Clear();
                        sql.Append("delete from T_MDM_ORG_EMPLOYEE_BR t where t.Emp_Id=:EMP_ID");
                        station_para.Clear();
                        station_para = ObjectExtentions.DicFilterToNew(dic, @"EMP_ID");
                        result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), station_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                        sql.Clear();
                        sql.Append(@"insert into T_MDM_ORG_EMPLOYEE_BR(Emp_Id,Car_Brand_Code,Creator,Created_Date,Modifier)
                                        select :EMP_ID as Emp_Id,a.column_value as Car_Brand_Code,:CREATOR as Creator,systimestamp as Created_Date,
                                        :MODIFIER as Modifier from  table(STR2VARLIST(:BRAND_CODE)) a");
                        station_para.Clear();
                        station_para = ObjectExtentions.DicFilterToNew(dic, @"EMP_ID,CREATOR,MODIFIER,BRAND_CODE");
                        result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), station_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                    }
                    // With ISCREAT equal to "1", SaveUser runs inside the same transaction, so the
                    // user and account rows commit or roll back with the employee. The whole dic
                    // is passed, so SaveUser reads USER_ID, USER_NAME and the other keys from this
                    // request. Its returned count and the guid are not inspected.
                    if (dic.ContainsKey("ISCREAT"))
                        if (dic["ISCREAT"] == "1")
                        {
                            string guid = "";
                            SaveUser(dic, ref guid, tran);                            
                        }
                }
                else
                {
                    //获取guid
                    StringBuilder strSql = new StringBuilder();
                    // A new id is taken from the sequence through dual, without tran or
                    // UNIQUE_FLAG. Oracle sequence increments are not undone by rollback, so a
                    // failed save still consumes a number.
                    strSql.Append("select  seq_cyvatra_employee_queue.nextval from dual");
                    IDictionary<string, string> d = new Dictionary<string, string>();
                    DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), d);
                    //new
                    IDictionary<string, string> para = ObjectExtentions.DicFilterToNew(dic, @"DEPT_ID,DLR_CODE,EMP_CODE,EMP_NAME,BIRTH_DATE,WORK_TEL,
                                                            MOBILE,GENDER_CODE,DEGREE_CODE,PERSON_ADDR,ZIP,EMAIL,FAX,NATIONALITY_CODE,MARRIAGED_CODE,NATIVE_PLACE
                                                            ,SCHOOL,DEGREEPRO,FAMILY_PHONE,SECOND_MAN,SECOND_MAN_TEL,DRIVER_DATE,NATION_CODE,BUSINESS_DATE,
                                                            EMPLOY_DATE,IS_DRIVER,EMPLOY_TYPE,POLITICS_CODE,CRED_TYPE_CODE,CRED_NO,CLASS,MODIFIER,DLR_ID,HEAD_ID,IS_ENABLE,LEAVE_DATE,CREATOR,POSITION_ID,IS_FROZEN");
                    // dual has one row, so Rows[0] holds the sequence value. EMPID is used as both
                    // EMP_ID and EMP_CODE, replacing any EMP_CODE the caller sent.
                    string EMPID = dt.Rows[0][0].ToString();
                    para["EMP_ID"] = EMPID;
                    para["EMP_CODE"] = EMPID;
                    sql.Append(@"insert into t_mdm_org_employee(emp_id,dept_id,dlr_code,emp_code,emp_name,birth_date,work_tel,
                                mobile,gender_code,degree_code,person_addr,zip,email,fax,nationality_code,marriaged_code,native_place,school,degreepro,family_phone
                                ,second_man,second_man_tel,driver_date,nation_code,business_date,employ_date,is_driver,employ_type,politics_code,cred_type_code
                                ,cred_no,class,creator,modifier,dlr_id,head_manager,IS_ENABLE,LEAVE_DATE,STATION_ID,IS_FROZEN)
                                values(:EMP_ID,:DEPT_ID,:DLR_CODE,:EMP_CODE,:EMP_NAME,to_date(:BIRTH_DATE,'yyyy-mm-dd hh24:mi:ss'),:WORK_TEL,:MOBILE,:GENDER_CODE,:DEGREE_CODE,:PERSON_ADDR,
                                :ZIP,:EMAIL,:FAX,:NATIONALITY_CODE,:MARRIAGED_CODE,:NATIVE_PLACE,:SCHOOL,:DEGREEPRO,:FAMILY_PHONE,:SECOND_MAN,
                                :SECOND_MAN_TEL,to_date(:DRIVER_DATE,'yyyy-mm-dd hh24:mi:ss'),:NATION_CODE,to_date(:BUSINESS_DATE,'yyyy-mm-dd hh24:mi:ss'),to_date(:EMPLOY_DATE,'yyyy-mm-dd hh24:mi:ss'),
                                :IS_DRIVER,:EMPLOY_TYPE,:POLITICS_CODE,:CRED_TYPE_CODE,:CRED_NO,:CLASS,:CREATOR,:MODIFIER,:DLR_ID,:HEAD_ID,:IS_ENABLE,to_date(:LEAVE_DATE,'yyyy-mm-dd hh24:mi:ss'),:POSITION_ID,:IS_FROZEN)");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    //调度台车型仓库插入
                    if (dic.ContainsKey("lis") && dic["lis"] != string.Empty)
                    {
                        // For a new employee the warehouse links are only inserted, since no old
                        // links can exist. CREATOR and MODIFIER are read from para, which was
                        // filtered from dic.
                        IDictionary<string, string> rel_para = new Dictionary<string, string>();
                        string[] lis = dic["lis"].ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < lis.Length; i++)
                        {
                            rel_para.Clear();
                            rel_para["EMP_WAREHOUSE_ID"] = StringHelper.GetGUID();
                            rel_para["EMP_ID"] = EMPID;
                            rel_para["WAREHOUSE_ID"] = lis[i].ToString();
                            rel_para["CREATOR"] = para["CREATOR"];
                            rel_para["MODIFIER"] = para["MODIFIER"];
                            DBVairable.UpdateDataByVairableWithTrans(@"insert into T_MDM_EMP_WAREHOUSE_REL
                                      (EMP_WAREHOUSE_ID,
                                       EMP_ID,
                                       WAREHOUSE_ID,
                                       CREATOR,
                                       MODIFIER
                                       )
                                    values
                                       (:EMP_WAREHOUSE_ID,
                                       :EMP_ID,
                                       :WAREHOUSE_ID,
                                       :CREATOR,
                                       :MODIFIER)
                                    ", rel_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        }
                    }
                    //station
                    IDictionary<string, string> station_para = new Dictionary<string, string>();
                    // A new employee cannot have a primary station row yet, so this inserts
                    // directly without the update attempt used on the edit path.
                    if (dic.ContainsKey("POSITION_ID") && dic["POSITION_ID"] != "")
                    {
                        StringBuilder station_Sql = new StringBuilder();
                        station_Sql.Append(@"insert into t_mdm_org_employee_station(emp_station_id,emp_id,station_id,creator,modifier,station_type,CREATED_DATE,LAST_UPDATED_DATE,IS_ENABLE,SDP_USER_ID,SDP_ORG_ID,UPDATE_CONTROL_ID)
                                values(sys_guid(),:EMP_ID,:POSITION_ID,:CREATOR,:MODIFIER,:STATION_TYPE,sysdate,sysdate,1,nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2'),sys_guid())");
                        station_para["EMP_ID"] = EMPID;
                        if (dic.ContainsKey("POSITION_ID"))
                            station_para["POSITION_ID"] = dic["POSITION_ID"];
                        else
                            station_para["STATION_ID"] = "";
                        station_para["CREATOR"] = dic["CREATOR"];
                        station_para["MODIFIER"] = dic["MODIFIER"];
                        station_para["STATION_TYPE"] = "1";
                        result = DBVairable.UpdateDataByVairableWithTrans(station_Sql.ToString(), station_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    }
                    //兼职
                    if (dic.ContainsKey("SEC_POSITION_ID") && dic["SEC_POSITION_ID"] != string.Empty)
                    {
                        // As on the edit path, each comma-separated id becomes a type '2' row, but
                        // with no prior delete because nothing exists yet for the new id.
                        IDictionary<string, string> sec_para = new Dictionary<string, string>();
                        string[] lis = dic["SEC_POSITION_ID"].ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < lis.Length; i++)
                        {
                            sec_para.Clear();
                            sec_para["EMP_ID"] = EMPID;
                            sec_para["STATION_ID"] = lis[i].ToString();
                            sec_para["CREATOR"] = dic["CREATOR"].ToString();
                            sec_para["MODIFIER"] = dic["MODIFIER"].ToString();
                            DBVairable.UpdateDataByVairableWithTrans(@"insert into t_mdm_org_employee_station
                                      (emp_station_id,
                                       emp_id,
                                       station_id,
                                       creator,
                                       modifier,
                                       station_type,
                                       CREATED_DATE,
                                       LAST_UPDATED_DATE,
                                       IS_ENABLE,
                                       SDP_USER_ID,
                                       SDP_ORG_ID,
                                       UPDATE_CONTROL_ID)
                                    values
                                      (sys_guid(),
                                       :EMP_ID,
                                       :STATION_ID,
                                       :CREATOR,
                                       :MODIFIER,
                                       '2',
                                       sysdate,
                                       sysdate,
                                       1,
                                       nvl(SYS_CONTEXT('SDP_CONTEXT', 'userid'), '88888'),
                                       nvl(SYS_CONTEXT('SDP_CONTEXT', 'orgid'), '2'),
                                       sys_guid())
                                    ", sec_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        }
                    }
                    //brand
                    if (dic.ContainsKey("BRAND_CODE") && dic["BRAND_CODE"] != string.Empty)
                    {
                        // EMPID, taken from the sequence query, is written into the statement as a
                        // quoted literal, while CREATOR, MODIFIER and BRAND_CODE are bound from
                        // station_para.
                        sql.Clear();
                        sql.Append(@"insert into T_MDM_ORG_EMPLOYEE_BR(Emp_Id,Car_Brand_Code,Creator,Created_Date,Modifier)
                                        select '" + EMPID + @"' as Emp_Id,a.column_value as Car_Brand_Code,:CREATOR as Creator,systimestamp as Created_Date,
                                        :MODIFIER as Modifier from  table(STR2VARLIST(:BRAND_CODE)) a");
                        station_para.Clear();
                        station_para = ObjectExtentions.DicFilterToNew(dic, @"Emp_Id,CREATOR,MODIFIER,BRAND_CODE");
                        result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), station_para, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                    }

                    //新增员工，自动增加一个该员工的登录 帐号
                    dic["EMP_ID"] = EMPID;
                    // dic["EMP_ID"] was set to the new id just above, and SaveUser reads it as
                    // both user id and login id. The caller's dictionary keeps this new EMP_ID
                    // after the method returns.
                    if (dic.ContainsKey("ISCREAT"))
                        if (dic["ISCREAT"] == "1")
                        {
                            string guid = "";
                            SaveUser(dic, ref guid, tran);                            
                        }
                    
                }
                // Commit happens only after every statement on either path has run; result is then
                // forced to 1 whatever the last statement returned.
                tran.Commit();
                result = 1;
            }
            catch (Exception e)
            {
                // The transaction is rolled back before rethrowing, and only e.Message is passed
                // on to the new DataAccessException.
                tran.Rollback();
                result = 0;
                throw new DataAccessException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// 查询人员分页列表
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> GetEmployeeListSimplePage(IDictionary<string, object> dic)
        {
            // Works on an object-valued dictionary, so values are turned into strings with
            // ToString. Like GetEmployeeListByPage it lists only enabled employees, but joins org
            // info s8 for org_name and links t7 through s8.org_id. The last condition drops
            // employees whose login name equals their dlr_code ignoring case, while keeping those
            // with no user row: dlr_code 'D100' with user 'd100' is excluded, and user 'jsmith' is
            // kept.
            IDictionary<string, object> rs = new Dictionary<string, object>();
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.dlr_id,t.emp_id,t.dept_id,t.dlr_code,t.emp_code,t.emp_name,t.birth_date,t.work_tel,t.mobile,t.gender_code
                            ,t.degree_code,t.person_addr,t.zip,t.email,t.fax,t.nationality_code,t.marriaged_code,t.native_place,t.school,
                            t.degreepro,t.skill_special,t.family_phone,t.second_man,t.second_man_tel,t.driver_date,t.nation_code,t.business_date,
                            t.employ_date,t.employ_type,t.politics_code,t.cred_type_code,t.cred_no,t.class,t3.dept_name,t.head_manager,
                            t2.emp_name as managerName, t1.station_id,t1.sec_station_id,t6.station_name,tbe.car_brand_code,s8.org_name,
                            F_DB_GETLOOKVALUE('DB0022',t.gender_code,null) as genderName,tuser1.user_id,tuser1.user_name,tuser1.password as manager_password
                            from t_mdm_org_employee t left join t_eap_sys_user t8 on t.emp_id = t8.emp_id
                            left join t_mdm_org_employee t2 on t.head_manager=t2.emp_id
                            left join t_eap_sys_user tuser1 on t.emp_id=tuser1.emp_id
                            left join t_mdm_org_dept t3 on t.dept_id=t3.dept_id
                            left join (select wm_concat(s.car_brand_code) as car_brand_code,s.emp_id from t_mdm_org_employee_br s group by s.emp_id) tbe on tbe.emp_id=t.emp_id
                            left join (select  to_char(min(decode(t4.station_type, '1', t4.station_id,null,t4.station_id,null))) as station_id,
                            to_char(min(decode(t4.station_type, '2', t4.station_id,null))) as sec_station_id,t4.emp_id
                            from t_mdm_org_employee_station t4 group by t4.emp_id) t1 on t.emp_id= t1.emp_id
                            left join t_mdm_org_station t6 on t1.station_id =t6.station_id
                            left join t_mdm_org_info s8 on t.dlr_id=s8.link_id
                           inner join (select s2.link_id,s2.companyid,s2.org_belong_type,s2.ORG_TREE_ID from t_mdm_org_relation_real s2 ");
            List<Parameter> paraList = new List<Parameter>();
            // Same org-tree condition as the other list queries; every copy below must be changed
            // together with this one.
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" || (dic.ContainsKey("PV_ALSO_ONLY") && dic["PV_ALSO_ONLY"].ToString() == "1"))
            {
                strSql.Append(@" left join (select ttrel.ORG_TREE_ID from t_mdm_org_relation ttrel where ttrel.parent_org_tree_id=:ORG_TREE_ID) comp2
                                on s2.ORG_TREE_ID=comp2.ORG_TREE_ID  ");
                Parameter paraOrgTreeId = new Parameter();
                paraOrgTreeId.parameterName = "ORG_TREE_ID";
                paraOrgTreeId.parameterValue = dic["ORG_TREE_ID"].ToString();
                paraList.Add(paraOrgTreeId);
            }
            strSql.Append(@" where (s2.org_belong_type ='8' or s2.org_belong_type='0') ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" || (dic.ContainsKey("PV_ALSO_ONLY") && dic["PV_ALSO_ONLY"].ToString() == "1"))
                strSql.Append(" and (comp2.ORG_TREE_ID is not null or s2.ORG_TREE_ID = :ORG_TREE_ID)");
            strSql.Append(@" union select '' as link_id,s2.link_id as companyid,s2.org_belong_type,s2.ORG_TREE_ID from t_mdm_org_relation_real s2 ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" || (dic.ContainsKey("PV_ALSO_ONLY") && dic["PV_ALSO_ONLY"].ToString() == "1"))
                strSql.Append(@" left join (select ttrel.ORG_TREE_ID from t_mdm_org_relation ttrel where ttrel.parent_org_tree_id=:ORG_TREE_ID) comp2
                                on s2.ORG_TREE_ID=comp2.ORG_TREE_ID  ");
            strSql.Append(@" where (s2.org_belong_type ='1') ");
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "HOST" || (dic.ContainsKey("PV_ALSO_ONLY") && dic["PV_ALSO_ONLY"].ToString() == "1"))
                strSql.Append(" and (comp2.ORG_TREE_ID is not null or s2.ORG_TREE_ID = :ORG_TREE_ID)");
            strSql.Append(@")t7 on s8.org_id=t7.companyid 
                           where t.is_enable='1' and ((t.dept_id=t7.link_id and t7.org_belong_type !='1' and t7.link_id is not null) 
                           or (t7.org_belong_type ='1')) and (t8.user_name is null or upper(t8.user_name) != upper(t.dlr_code)) ");
            if (dic.ContainsKey("DEPT_ID") && dic["DEPT_ID"] != string.Empty)
            {
                strSql.Append("and  t.dept_id = :p1 ");
                Parameter paraDeptid = new Parameter();
                paraDeptid.parameterName = "p1";
                paraDeptid.parameterValue = dic["DEPT_ID"].ToString();
                paraList.Add(paraDeptid);
            }
            // Only key presence is tested, and the value is compared with t1.station_id, the
            // derived primary station, whereas GetEmployeeListByPage compares the employee's own
            // station_id column.
            if (dic.ContainsKey("POSITION_ID"))
            {
                strSql.Append("and  t1.station_id = :p2 ");
                Parameter paraDeptid = new Parameter();
                paraDeptid.parameterName = "p2";
                paraDeptid.parameterValue = dic["POSITION_ID"].ToString();
                paraList.Add(paraDeptid);
            }
            // Only key presence is tested, so an empty value becomes "%%", which LIKE matches
            // against any non-null name.
            if (dic.ContainsKey("EMP_NAME"))
            {
                strSql.Append("and  t.emp_name like :p4 ");
                Parameter paraDeptid = new Parameter();
                paraDeptid.parameterName = "p4";
                paraDeptid.parameterValue = "%" + dic["EMP_NAME"] + "%";
                paraList.Add(paraDeptid);
            }
            // The value of Except is never read; its presence alone keeps only employees with no
            // t_eap_sys_user row.
            if (dic.ContainsKey("Except"))//除去员工中属于用户的
            {
                strSql.Append(" and tuser1.user_id is null");
            }
            // The page keys come from StaticConstant.PAGE_NO and PAGE_NUM, not the literal PAGE_NO
            // and PAGE_COUNT used by GetEmployeeListByPage, and are parsed without Trim.
            int pageNo = int.Parse(dic[StaticConstant.PAGE_NO].ToString());
            int pageNum = int.Parse(dic[StaticConstant.PAGE_NUM].ToString());
            rs = DBVairable.QueryPageDataByVairable(strSql.ToString(), pageNo, paraList, dic[StaticConstant.UNIQUE_FLAG].ToString(), null, pageNum);
            return rs;
        }

        #endregion

        #region 系统用户主档

        /// <summary>
        /// 查询用户列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserList(IDictionary<string, string> dic)
        {
            // Lists login users with their employee, department, company (reached through relation
            // row t9 to org info t4), comma lists of role ids and names, and stations.
            // t1.is_enable='1' and t3.org_id in the WHERE clause exclude users without an enabled
            // employee or whose department lacks an org_id. statusName labels enabled '0' one way
            // and every other value the other way. Each optional filter below is added on key
            // presence alone.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.user_id,t.emp_id,t.user_name,t.password,t.org_id,t.enabled,t.user_desc,t1.emp_name,
                            t.active_date,t.disable_date,decode(t.enabled,'0','否','是') as statusName,t3.dept_name as dept_name,
                            t4.org_name,t6.role_id,t6.role_name, t7.station_id,t7.sec_station_id,t8.station_name 
                            from t_eap_sys_user t left join t_mdm_org_employee t1 on t.emp_id=t1.emp_id
                            left join t_mdm_org_relation_real t9 on t1.dlr_id=t9.link_id 
                            left join t_mdm_org_info t2 on t1.dlr_id=t2.link_id
                            left join t_mdm_org_dept t3 on t1.dept_id=t3.dept_id
                            left join t_mdm_org_info t4 on t9.companyid=t4.org_id
                            left join (select t.user_id,wm_concat(t.role_id) as role_id,wm_concat( t1.role_name ) as role_name
                            from t_eap_sys_role_user t left join t_eap_sys_role t1 on t.role_id=t1.role_id
                            group by t.user_id) t6 on t.user_id=t6.user_id
                            left join (select  to_char(min(decode(t4.station_type, '1', t4.station_id,null))) as station_id,
                            to_char(min(decode(t4.station_type, '2', t4.station_id,null))) as sec_station_id,t4.emp_id
                            from t_mdm_org_employee_station t4 group by t4.emp_id) t7 on t1.emp_id= t7.emp_id
                            left join t_mdm_org_station t8 on t7.station_id =t8.station_id
                            where 1=1 and t1.is_enable='1' and t3.org_id is not null ");
            List<Parameter> paraList = new List<Parameter>();
            // An employee whose dlr_id has several relation rows gives one user row for each of
            // them, and this filter keeps only the rows whose companyid matches.
            if (dic.ContainsKey("COMPANY_ID"))
            {
                strSql.Append(" and t9.companyid=:COMPANY_ID");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "COMPANY_ID";
                paraEmpid.parameterValue = dic["COMPANY_ID"];
                paraList.Add(paraEmpid);
            }
            // A substring match on the stored user name with no upper(), so unlike isExitUserName
            // it is case-sensitive.
            if (dic.ContainsKey("USER_NAME"))
            {
                strSql.Append(" and t.user_name like :USER_NAME");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "USER_NAME";
                paraEmpid.parameterValue = "%" + dic["USER_NAME"] + "%";
                paraList.Add(paraEmpid);
            }
            if (dic.ContainsKey("EMP_NAME"))
            {
                strSql.Append(" and t1.emp_name like :EMP_NAME");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "EMP_NAME";
                paraEmpid.parameterValue = "%" + dic["EMP_NAME"] + "%";
                paraList.Add(paraEmpid);
            }
            // ENABLED is an exact comparison against the user row's enabled column.
            if (dic.ContainsKey("ENABLED"))
            {
                strSql.Append(" and t.enabled = :ENABLED");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "ENABLED";
                paraEmpid.parameterValue = dic["ENABLED"];
                paraList.Add(paraEmpid);
            }
            if (dic.ContainsKey("EMP_NAME"))
            {
                strSql.Append(" and t1.emp_name like :EMP_NAME");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "EMP_NAME";
                paraEmpid.parameterValue = "%" + dic["EMP_NAME"] + "%";
                paraList.Add(paraEmpid);
            }
            // Accepts a bracketed, quoted list and binds each id separately. "('A1', 'B2')"
            // becomes "'A1', 'B2'" after the outer trims, splits into "'A1'" and " 'B2'", and each
            // piece is trimmed of spaces and single quotes to A1 and B2. These are bound as
            // ORG_ID0 and ORG_ID1.
            if (dic.ContainsKey("ORG_ID"))
            {
                string[] orgIds = dic["ORG_ID"].Trim().TrimStart('(').TrimEnd(')').Split(',');
                List<string> orgIdNames = new List<string>();
                for (int i = 0; i < orgIds.Length; i++)
                {
                    Parameter paraOrgId = new Parameter();
                    paraOrgId.parameterName = "ORG_ID" + i;
                    paraOrgId.parameterValue = orgIds[i].Trim().Trim('\'');
                    paraList.Add(paraOrgId);
                    orgIdNames.Add(":ORG_ID" + i);
                }
                // Only placeholder names enter the SQL text; the ids themselves travel as
                // parameters. The example above gives " and t.org_id in (:ORG_ID0,:ORG_ID1)".
                strSql.Append(" and t.org_id in (" + string.Join(",", orgIdNames) + ")");
            }
            // The department and organisation name filters below are substring matches on t3 and
            // t4, wrapped in % like the other name filters.
            if (dic.ContainsKey("DEPT_NAME"))
            {
                strSql.Append(" and t3.dept_name like :DEPT_NAME");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "DEPT_NAME";
                paraEmpid.parameterValue = "%" + dic["DEPT_NAME"] + "%";
                paraList.Add(paraEmpid);
            }
            if (dic.ContainsKey("ORG_NAME"))
            {
                strSql.Append(" and t4.org_name like :ORG_NAME");
                Parameter paraEmpid = new Parameter();
                paraEmpid.parameterName = "ORG_NAME";
                paraEmpid.parameterValue = "%" + dic["ORG_NAME"] + "%";
                paraList.Add(paraEmpid);
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }

        /// <summary>
        /// 新增更新用户信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveUser(IDictionary<string, string> dic, ref string guid, System.Data.Common.DbTransaction trans = null)
        {
            // Writes two rows for one login, first in t_eap_sys_user and then in
            // t_mdm_org_account, updating both when USER_ID is non-empty and inserting both
            // otherwise. guid always returns EMP_ID. The return is the account write's count, or
            // -1 when a new user name is already taken. With trans, both writes join the caller's
            // transaction; without it, each goes through UpdateDataByVairable on its own.
            int result = 0;
            //员工guid
            guid = dic["EMP_ID"];
            StringBuilder sql = new StringBuilder();
            IDictionary<string, string> para = new Dictionary<string, string>();
            // The update sets user_type to the literal '2' regardless of input and replaces the
            // password with the PASSWORD value sent.
            if (dic.ContainsKey("USER_ID") && dic["USER_ID"] != string.Empty)
            {
                //修改
                para = ObjectExtentions.DicFilterToNew(dic, @"EMP_ID,USER_ID,USER_NAME,USER_DESC,PASSWORD,ORG_ID,ENABLED,DISABLE_DATE,EMP_NAME");
                sql.Append(@"update t_eap_sys_user t set t.user_name=:USER_NAME,t.emp_id=:EMP_ID,t.password=:PASSWORD,t.user_desc=:USER_DESC,t.enabled=:ENABLED,t.USER_TYPE='2',
                                t.org_id=:ORG_ID,t.disable_date=to_date(:DISABLE_DATE,'yyyy-mm-dd hh24:mi:ss'),t.EMP_NAME=:EMP_NAME 
                                where t.user_id=:USER_ID");
            }
            else
            {
                //查询用户名是否已经存在
                sql.Append(@"select count(1) from t_eap_sys_user t where t.user_name=:USER_NAME");
                // The duplicate check compares user_name exactly, with no upper(), unlike
                // isExitUserName, so an existing 'Admin' does not block a new 'admin'. It runs as
                // a plain query without trans or UNIQUE_FLAG. A nonzero count returns -1 before
                // either table is written.
                List<Parameter> paraList = new List<Parameter>();
                Parameter paraUser_Name = new Parameter();
                paraUser_Name.parameterName = "USER_NAME";
                paraUser_Name.parameterValue = dic["USER_NAME"];
                paraList.Add(paraUser_Name);
                DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), paraList);
                if (dt.Rows[0][0].ToString() != "0")
                {
                    result = -1;
                    return result;
                }
                sql.Clear();
                // user_id and emp_id are both bound from :EMP_ID, so a new user's id equals its
                // employee's id. ACTIVE_DATE is only set here, not in the update branch.
                para = ObjectExtentions.DicFilterToNew(dic, @"EMP_ID,USER_NAME,USER_DESC,PASSWORD,ORG_ID,ENABLED,ACTIVE_DATE,DISABLE_DATE,EMP_NAME");
                sql.Append(@"insert into t_eap_sys_user(user_id,emp_id,user_name,user_desc,user_type,password,org_id,enabled,active_date,disable_date,EMP_NAME)
                                values(:EMP_ID,:EMP_ID,:USER_NAME,:USER_DESC,'2',:PASSWORD,:ORG_ID,:ENABLED,to_date(:ACTIVE_DATE,'yyyy-mm-dd hh24:mi:ss'),to_date(:DISABLE_DATE,'yyyy-mm-dd hh24:mi:ss'),:EMP_NAME)");
            }
            // When trans is null, the two writes below are separate calls, with no shared
            // transaction passed between them.
            if(trans!=null)
            result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
            else
                    result = DBVairable.UpdateDataByVairable(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString());
            //t_mdm_org_account
            sql.Clear();
            // para is cleared and then replaced, so the account statement sees only the keys
            // filtered for it.
            para.Clear();
            // The account row is found by login_id equal to USER_ID; the insert branch below gives
            // login_id the EMP_ID value, the same value the insert above gave user_id, so after a
            // create both rows share one key.
            if (dic.ContainsKey("USER_ID") && dic["USER_ID"] != string.Empty)
            {
                //修改
                para = ObjectExtentions.DicFilterToNew(dic, @"USER_ID,USER_NAME,PASSWORD,ENABLED,EMP_ID");
                sql.Append(@"update t_mdm_org_account t set t.login_name=:USER_NAME,t.password=:PASSWORD,
                                t.EMP_ID=:EMP_ID,
                                t.is_enable=:ENABLED,t.user_level='2'
                                where t.login_id=:USER_ID");
            }
            else
            {
                //新增
                para = ObjectExtentions.DicFilterToNew(dic, @"EMP_ID,USER_NAME,USER_TYPE,PASSWORD,ENABLED");
                // USER_TYPE is taken from dic for the account row, while user_level, creator and
                // modifier are fixed literals in the statement.
                sql.Append(@"insert into t_mdm_org_account(login_id,emp_id,login_name,password,user_type,IS_ENABLE,creator,modifier,user_level)
                                values(:EMP_ID,:EMP_ID,:USER_NAME,:PASSWORD,:USER_TYPE,:ENABLED,'1','1','2')");
            }
            if(trans!=null)
            result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
            else 
                result = DBVairable.UpdateDataByVairable(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString());
            // Only the account statement's count is returned; the count from the t_eap_sys_user
            // write was overwritten.
            return result;
        }

        public bool UserExisits(IDictionary<string, string> dic)
        {
            // Exact-case count of users with USER_NAME; any nonzero count returns true.
            // UNIQUE_FLAG must be present, and the count query always yields the one row read
            // here.
            bool result = false;
            //查询用户名是否已经存在
            StringBuilder sql = new StringBuilder();
            sql.Append(@"select count(1) from t_eap_sys_user t where t.user_name=:USER_NAME");
            IDictionary<string, string> para = ObjectExtentions.DicFilterToNew(dic, @"USER_NAME");
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString());
            if (dt.Rows[0][0].ToString() != "0")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// create simpleEmployee
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CreateSimpleEmployee(IDictionary<string, string> dic,ref string strGUID,string unID,System.Data.Common.DbTransaction trans)
        {
            // Creates a minimal employee row under a new sequence id, returned through strGUID
            // before the insert runs, so the caller holds the consumed id even if the insert
            // fails. dic is passed as the parameter set unchanged, so it must supply CODE (stored
            // in dlr_code), EMP_CODE, EMP_NAME, CREATOR, MODIFIER and DLR_ID. unID takes the place
            // of UNIQUE_FLAG. The insert uses the caller's trans, leaving commit to the caller;
            // the sequence query is outside it.
            int result = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  seq_cyvatra_employee_queue.nextval from dual");
            IDictionary<string, string> d = new Dictionary<string, string>();
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), d);
            strGUID = dt.Rows[0][0].ToString();
            StringBuilder sql = new StringBuilder();
            sql.Append(@"insert into t_mdm_org_employee(emp_id,dlr_code,emp_code,emp_name,creator,modifier,dlr_id)
                            values('" + strGUID + @"',:CODE,:EMP_CODE,:EMP_NAME,:CREATOR,:MODIFIER,:DLR_ID)");

            result =DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dic,unID,trans);
            return result;
        }
        #endregion

        /// <summary>
        /// 查询人员品牌
        /// </summary>
        /// <returns></returns>
        public DataTable GetEmployeeBrand(IDictionary<string, string> dic)
        {
            // Returns one row per brand code linked to EMP_ID, which must be present. A non-empty
            // BRAND_TYPE narrows the rows to that BELONG_MODULE value.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT t.car_brand_code FROM T_MDM_ORG_EMPLOYEE_BR t where t.emp_id=:EMP_ID");
            List<Parameter> paraList = new List<Parameter>();
            Parameter paraEmpid = new Parameter();
            paraEmpid.parameterName = "EMP_ID";
            paraEmpid.parameterValue = dic["EMP_ID"];
            paraList.Add(paraEmpid);
            if (dic.ContainsKey("BRAND_TYPE") && dic["BRAND_TYPE"] != string.Empty)
            {
                strSql.Append(" and t.BELONG_MODULE=:BRAND_TYPE");
                Parameter paraBrand = new Parameter();
                paraBrand.parameterName = "BRAND_TYPE";
                paraBrand.parameterValue = dic["BRAND_TYPE"];
                paraList.Add(paraBrand);
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }

        /// <summary>
        /// 查询人员职位
        /// </summary>
        /// <returns></returns>
        public DataTable GetEmployeePosList(IDictionary<string, string> dic)
        {
            // Returns one row per station assignment of EMP_ID, with code and name from a left
            // join, so both are null when the station row is missing. STATION_TYPE filters on key
            // presence; SaveEmployeeInfo writes '1' for the primary station and '2' for secondary
            // ones.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.station_id,t.station_type,t1.station_code,t1.station_name from t_mdm_org_employee_station t
                            left join t_mdm_org_station t1 on t.station_id =t1.station_id 
                            where t.emp_id=:EMP_ID");
            List<Parameter> paraList = new List<Parameter>();
            Parameter paraEmpid = new Parameter();
            paraEmpid.parameterName = "EMP_ID";
            paraEmpid.parameterValue = dic["EMP_ID"];
            paraList.Add(paraEmpid);
            if (dic.ContainsKey("STATION_TYPE"))
            {
                strSql.Append(" and t.station_type =:STATION_TYPE");
                Parameter paraPos = new Parameter();
                paraPos.parameterName = "STATION_TYPE";
                paraPos.parameterValue = dic["STATION_TYPE"];
                paraList.Add(paraPos);
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }

        /// <summary>
        /// 查询部门可选职位
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrgPosList(IDictionary<string, string> dic)
        {
            // Lists enabled dealer stations of enabled dealer departments, where the department's
            // belong-type '8' relation row is the given tree node or one of its direct children,
            // restricted to one brand. The employee's type '2' assignments are left-joined per
            // station, and IS_SELECTED is a DECODE over S.EMP_ID, which is filled only where that
            // assignment exists. The WHERE tests on T drop departments without a matching station.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select D.DEPT_ID, D.DEPT_NAME, D.CAR_BRAND_CODE, T.STATION_ID, T.STATION_CODE, T.STATION_NAME ,S.EMP_ID,S.STATION_TYPE,DECODE(S.EMP_ID,'',0,1) AS IS_SELECTED 
                            from (
                            SELECT T.DEPT_ID,T.DEPT_CODE, T.DEPT_NAME,T.CAR_BRAND_CODE 
                                                        FROM T_MDM_ORG_DEPT T
                                                        LEFT JOIN T_MDM_ORG_RELATION_REAL R ON R.LINK_ID=T.DEPT_ID 
                                                        WHERE T.IS_ENABLE = '1' And r.org_belong_type='8' 
                                                            AND T.IS_DLR_DEPT = '1'
                                                            AND R.ORG_TREE_ID IN (SELECT RE.ORG_TREE_ID FROM T_MDM_ORG_RELATION RE WHERE RE.ORG_TREE_ID=:ORG_TREE_ID 
                                                            OR RE.PARENT_ORG_TREE_ID=:ORG_TREE_ID) ) D left join T_MDM_ORG_STATION T on D.DEPT_ID=T.DEPT_ID 
                                                            LEFT JOIN T_MDM_ORG_EMPLOYEE_STATION S
                                ON S.STATION_ID=T.STATION_ID  AND S.EMP_ID=:EMP_ID and S.Station_Type='2' 
                                WHERE T.IS_DLR_STATION = '1'
                                AND T.IS_ENABLE='1' 
                             AND D.CAR_BRAND_CODE=:CAR_BRAND_CODE");
            // ORG_TREE_ID, EMP_ID and CAR_BRAND_CODE are read with the indexer and must all be
            // present; :ORG_TREE_ID appears twice in the text with a single entry here.
            List<Parameter> paraList = new List<Parameter>();
            Parameter paraOgg = new Parameter();
            paraOgg.parameterName = "ORG_TREE_ID";
            paraOgg.parameterValue = dic["ORG_TREE_ID"];
            paraList.Add(paraOgg);
            Parameter paraEmp = new Parameter();
            paraEmp.parameterName = "EMP_ID";
            paraEmp.parameterValue = dic["EMP_ID"];
            paraList.Add(paraEmp);
            Parameter paraPos = new Parameter();
            paraPos.parameterName = "CAR_BRAND_CODE";
            paraPos.parameterValue = dic["CAR_BRAND_CODE"];
            paraList.Add(paraPos);
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), paraList, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }

        /// <summary>
        /// 查询用户的当前对应组织关系ID
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public string GetOrgRelIDByUser(IDictionary<string, string> dic)
        {
            // Returns the org_id of USER_ID's user row, or an empty string when no row matches.
            string strOrgID = string.Empty;
            StringBuilder strSql = new StringBuilder();
            IDictionary<string, string> para = new Dictionary<string, string>();
            para["USER_ID"] = dic["USER_ID"];
            strSql.Append(@"select t.org_id from t_eap_sys_user t where t.user_id=:USER_ID ");
            DataTable dt= DBVairable.QueryDataByVairable(strSql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG]);
            if (dt.Rows.Count > 0)
                strOrgID = dt.Rows[0][0].ToString();
            return strOrgID;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int ModifyPassword(IDictionary<string, string> dic)
        {
            // Updates the password in two tables under one transaction. The account row must match
            // both emp_id and login_name, while the t_eap_sys_user row is matched by user_name
            // alone. The return is the second update's row count, so zero rows changed in the
            // first table does not show and does not stop the second update. null is passed where
            // other methods pass UNIQUE_FLAG.
            StringBuilder strSql = new StringBuilder();
            System.Data.Common.DbTransaction tran = Gateway.Default.BeginTransaction();
            int result = 0;
            try
            {
                strSql.Append(@"update t_mdm_org_account t set t.password=:PASSWORD where t.emp_id =:EMP_ID and t.login_name=:USER_NAME");
                IDictionary<string, string> para = ObjectExtentions.DicFilterToNew(dic, @"EMP_ID,USER_NAME,PASSWORD");
                result = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), para, null, tran);
                // auth用户表同步
                strSql.Clear();
                strSql.Append(@"update t_eap_sys_user t set t.password=:PASSWORD where t.user_name=:USER_NAME");
                para.Clear();
                para = ObjectExtentions.DicFilterToNew(dic, @"PASSWORD,USER_NAME");
                result = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), para, null, tran);
                tran.Commit();
            }
            catch (Exception e)
            {
                // Either both password updates commit or neither does; the rethrown
                // DataAccessException carries only the original message.
                tran.Rollback();
                result = 0;
                throw new DataAccessException(e.Message);
            }
            return result;
        }

        #region 部门

        /// <summary>
        /// 判断部门是否存在
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public bool isExitDeptCode(IDictionary<string, string> dic)
        {
            // Despite its name it tests DEPT_ID, counting department rows with that id; DEPT_ID
            // and UNIQUE_FLAG must be present. NUM is read back under the uppercase alias, and any
            // count above zero returns true.
            int result = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_DEPT T WHERE  T.DEPT_ID=:DEPT_ID");
            IDictionary<string, string> para = new Dictionary<string, string>();
            para.Add("DEPT_ID", dic["DEPT_ID"].ToString());
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString());
            if (dt.Rows.Count > 0)
                result = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (result > 0)
                return true;
            else
                return false;
        }
        #endregion

        private string conn = "DPS";
    }
}
