/*
 * Reads and writes organization master data: the organization tree (relation, organization,
 * department and org-info tables), warehouses and their employee links, brand zones, big and small
 * areas, and provinces, cities and counties. Each method takes a request dictionary and appends
 * SQL conditions for the keys it finds. The SQL then goes to DBVairable with parameters and the
 * UNIQUE_FLAG entry, to a SqlQueryParser, or, once, to DBHelper as a named query. Saves insert
 * when their id key is missing or empty and update otherwise. Only SaveOrgInfo uses a transaction,
 * and the province, city and county saves refresh CountryArea afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.CacheData.COMMON;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// Holds no per-call state. Each method creates its own StringBuilder and parameter collection,
    /// and the only field is the connection name below.
    /// </summary>
    public class DOrganizationMgr
    {
        /// <summary>
        /// Connection name passed to DBHelper.QueryDataWithConnection. Only GetAllPositionByDeptID
        /// reads it; no other method passes a connection name.
        /// </summary>
        private string conn = "DPS";

        /// <summary>
        /// 查询节点信息
        /// </summary>
        public DataTable GetALLOrgID(IDictionary<string, string> dic)
        {
            // Returns one row per organization relation row, with its organization record, its
            // department (matched through the organization's attribute1 = dept_id) and the
            // org_info type. dic must hold COMPANYID and the UNIQUE_FLAG entry.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();

            // The WHERE on t1.COMPANYID means relation rows without a matching organization drop
            // out despite the left join. A NULL COMPANYID never equals the bind value. Rows come
            // back in ascending org_layer.
            strSql.Append(@"select t.org_realation_id,t.parent_org_realation_id,t.org_name,t.org_code,t.org_realation_type,t1.org_desc,t1.parent_org_id_list,
                            t3.org_type,t2.dept_id,t.org_id,t.enabled,t.attribute1,t1.org_layer ,t1.companyid,t2.is_dlr_dept
                            from t_eap_sys_organization_real t left join t_eap_sys_organization t1 on t.org_id=t1.org_id
                            left join t_mdm_org_dept t2 on t1.attribute1=t2.dept_id
                            left join t_mdm_org_info t3 on t1.org_id=t3.org_id
                            where t1.COMPANYID=:COMPANYID order by t1.org_layer");
            // A single named Parameter carries the company id. The fourth argument to
            // QueryDataByVairable is passed as null.
            List<Parameter> lstd = new List<Parameter>();
            Parameter para = new Parameter();
            para.parameterName = "COMPANYID";
            para.parameterValue = dic["COMPANYID"];
            lstd.Add(para);
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lstd, dic[StaticConstant.UNIQUE_FLAG], null);
            return dt;
        }
        public DataTable QueryWarehouseByEmpId(IDictionary<string, object> dicParam)
        {
            // Lists full warehouse rows linked to an employee through T_MDM_EMP_WAREHOUSE_REL. The
            // inner join means only warehouses with a link row appear.
            var dt = new DataTable();
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT P.* FROM T_MDM_EMP_WAREHOUSE_REL T, T_PA_DB_OEM_WAREHOUSE P WHERE T.WAREHOUSE_ID = P.WAREHOUSE_ID");
            // The fragment binds @EMP_ID from the dicParam entry of the same key, registered with
            // DbDataType.like.
            sqlParser.Condition("EMP_ID", "AND T.EMP_ID=@EMP_ID", DbDataType.like);
            dt = sqlParser.Query(dicParam);
            return dt;
        }
        /// <summary>
        /// 保存节点信息(包括部门，仓库）
        /// </summary>
        public int SaveOrgInfo(IDictionary<string, string> dic)
        {
            // Result codes: 1 after a commit, and -1 when a new node's ORG_CODE already exists as
            // a DEPT_CODE. Failures never return 0, because the catch rethrows after setting it.
            // Every statement result overwrites succ, so per-statement counts are discarded.
            int succ = 0;
            StringBuilder strSql = new StringBuilder();
            // For a new non-warehouse node, uuid becomes the org_id, the org_realation_id and the
            // last element of parent_org_id_list.
            string uuid = StringHelper.GetGUID();
            // All writes below pass strans, so the department, organization, relation and
            // employee-warehouse changes are committed together once at the end. They are rolled
            // back together on a duplicate code or on any exception.
            DbTransaction strans = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            //事务开始
            try
            {
                // idic is reassigned before each statement, so each statement binds only the keys
                // listed in its own DicFilterToNew call.
                IDictionary<string, string> idic;
                // A non-empty ORG_ID updates an existing node. A missing or empty ORG_ID inserts a
                // new one, either as a department or as a warehouse.
                if (dic.ContainsKey("ORG_ID") && dic["ORG_ID"] != string.Empty)
                {
                    //更新T_EAP_SYS_ORGANIZATION
                    idic = dic.DicFilterToNew(@"ORG_ID,PARENT_ORG_ID,CAR_BRAND_CODE,ORG_CODE,
                                                                                                   ORG_NAME,ORG_ORDER,ORG_DESC,ORG_LAYER,ENABLED,ORG_TYPE,COMPANYID");
                    // PARENT_ORG_ID and CAR_BRAND_CODE are in the filtered key list but not in the
                    // SET, so the node keeps its parent and position in the tree.
                    strSql.Append(@" UPDATE T_EAP_SYS_ORGANIZATION t SET t.ORG_CODE=:ORG_CODE,
                                t.ORG_NAME=:ORG_NAME,t.ORG_ORDER=:ORG_ORDER,t.ORG_DESC=:ORG_DESC,t.ORG_LAYER=:ORG_LAYER,t.ENABLED=:ENABLED,t.ORG_TYPE=:ORG_TYPE,
                                t.COMPANYID=:COMPANYID
                                where t.ORG_ID=:ORG_ID");
                    // Runs inside strans, and its row count is replaced by the next statement's.
                    succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                    strSql.Clear();


                    //更新T_EAP_SYS_ORGANIZATION_REAL
                    idic = dic.DicFilterToNew(@"ORG_RELATION_ID,ORG_ID,ORG_CODE,
                                                                                                   ORG_NAME,ENABLED");
                    // Matches the relation row by the dictionary key ORG_RELATION_ID against the
                    // column spelled org_realation_id. Both spellings appear across this class and
                    // must match the table and the callers.
                    strSql.Append(@" UPDATE t_eap_sys_organization_real t SET t.org_id=:ORG_ID,
                                t.org_name=:ORG_NAME,t.org_code=:ORG_CODE,t.enabled=:ENABLED
                                where t.org_realation_id=:ORG_RELATION_ID");
                    succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                    strSql.Clear();

                    //更新T_MDM_ORG_DEPT
                    idic = dic.DicFilterToNew(@"ORG_NAME,ORG_CODE,MODIFIER,PARENT_DEPT_ID");
                    // The department updated is the one whose dept_id equals the caller's
                    // PARENT_DEPT_ID. Its code and name are overwritten with the node's ORG_CODE
                    // and ORG_NAME, and MODIFIER is recorded.
                    strSql.Append(@"update T_MDM_ORG_DEPT t set t.dept_code=:ORG_CODE,t.dept_name=:ORG_NAME,t.modifier=:MODIFIER
                                where t.dept_id=:PARENT_DEPT_ID");
                    succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                }
                else
                {

                    // Duplicate guard for new nodes: any T_MDM_ORG_DEPT row whose DEPT_CODE equals
                    // ORG_CODE stops the insert. This lookup is made through QueryDataByVairable
                    // without strans.
                    strSql.Append(@"select DEPT_CODE from T_MDM_ORG_DEPT where DEPT_CODE=:ORG_CODE");
                    List<Parameter> lst = new List<Parameter>();
                    Parameter para_n1 = new Parameter();
                    para_n1.parameterName = "ORG_CODE";
                    para_n1.parameterValue = dic["ORG_CODE"];
                    lst.Add(para_n1);

                    DataTable dtpara = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG].ToString());

                    // Rolls back the open transaction before the early return, because the catch
                    // is not involved on this path. Example: ORG_CODE 'D01' already stored as a
                    // department code returns -1 with nothing written.
                    if (dtpara.Rows.Count > 0)
                    {
                        strans.Rollback();
                        return succ = -1;
                    }
                    // uuid1 is the new department id on the non-warehouse path. It is also written
                    // into the organization's and the relation row's ATTRIBUTE1, which is how
                    // GetALLOrgID and GetMDMOrgInfo later join the organization to its department.
                    string uuid1 = StringHelper.GetGUID();
                    strSql.Clear();
                    //部门/仓库
                    if (dic["ORG_TYPE"].ToString() != "5")
                    {
                        //插入MDM部门表
                        //添加部门
                        idic = dic.DicFilterToNew(@"ORG_ID,ORG_NAME,ORG_CODE,ORG_DESC,CREATOR,MODIFIER,ORG_ROOT_ID,PARENT_DEPT_ID");
                        // dept_type '2' marks ordinary departments, against '5' in the warehouse
                        // path. DEPT_ID is the generated uuid1, and the ORG_ID column receives
                        // ORG_ROOT_ID rather than the new node's id.
                        strSql.Append(@"insert into T_MDM_ORG_DEPT(DEPT_ID,ORG_ID,DEPT_CODE,DEPT_NAME,IS_DLR_DEPT,DEPT_DESC,CREATOR,MODIFIER,PARENT_DEPT_ID,built_in,dept_type)
                                    values('" + uuid1 + "',:ORG_ROOT_ID,:ORG_CODE,:ORG_NAME,'0',:ORG_DESC,:CREATOR,:MODIFIER,:PARENT_DEPT_ID,'0','2')");
                        succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                        strSql.Clear();
                        //插入TEAPD的组织结构表

                        idic = dic.DicFilterToNew(@"ORG_ID,PARENT_ORG_ID,CAR_BRAND_CODE,ORG_CODE,
                                                                                                   ORG_NAME,ORG_ORDER,ORG_DESC,ORG_LAYER,ENABLED,ORG_TYPE,COMPANYID,CREATOR,MODIFIER,PARENT_LIST");
                        // idic1 refers to the same dictionary object as idic, so the append
                        // changes the value bound by the insert below. Example: PARENT_LIST 'R,A'
                        // with uuid 'X' becomes 'R,A,X', an ancestor list that ends with the node
                        // itself.
                        IDictionary<string, string> idic1 = idic;
                        idic1["PARENT_LIST"] = idic1["PARENT_LIST"] + "," + uuid;
                        strSql.Append(@"insert into t_eap_sys_organization(org_id,parent_org_id,org_code,org_name,org_order,org_desc,org_layer,enabled,CREATED_BY,LAST_UPDATED_BY,org_type,companyid,ATTRIBUTE1,parent_org_id_list)
                            VALUES('" + uuid + @"',:PARENT_ORG_ID,:ORG_CODE,:ORG_NAME,:ORG_ORDER,:ORG_DESC,:ORG_LAYER,:ENABLED,:CREATOR,:MODIFIER,:ORG_TYPE,:COMPANYID,'" + uuid1 + "',:PARENT_LIST)");
                        succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                        strSql.Clear();
                        //插入t_eap_sys_organization_real表
                        idic = dic.DicFilterToNew(@"ORG_ID,PARENT_ORG_REL_ID,ORG_NAME,ORG_CODE,
                                                                                                   ENABLED,CREATOR,MODIFIER");
                        // The relation row reuses uuid as both org_realation_id and org_id and
                        // takes its parent from PARENT_ORG_REL_ID. created_time comes from the
                        // database clock through SYSTIMESTAMP(3).
                        strSql.Append(@"insert into t_eap_sys_organization_real(org_realation_id,org_id,
                                parent_org_realation_id,org_name,org_code,enabled,created_by,last_updated_by,created_time,ATTRIBUTE1)
                                values('" + uuid + @"','" + uuid + @"',:PARENT_ORG_REL_ID,:ORG_NAME,:ORG_CODE,:ENABLED,:CREATOR,:MODIFIER,SYSTIMESTAMP(3),'" + uuid1 + @"')");
                        succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                    }
                    //表示仓库
                    else
                    {
                        //检索该组织ID下是否有管理员
                        if (dic["ADD_FLAG"] == "True")
                        {
                            // Reached only when ADD_FLAG is exactly the string 'True'; a value
                            // such as 'true' skips the employee-warehouse link. The parent
                            // organization id is bound for the admin lookup.
                            List<Parameter> lstAdmin = new List<Parameter>();
                            Parameter para_org = new Parameter();
                            para_org.parameterName = "PARENT_ORG_ID";
                            para_org.parameterValue = dic["PARENT_ORG_ID"];
                            lstAdmin.Add(para_org);
                            // Finds the employee behind the admin_id of the parent organization's
                            // org_info row. The lookup reads through strans.
                            DataTable dt_admin = DBVairable.QueryDataByVairableWithTrans(@"  select t.emp_id
                                         from  t_eap_sys_user T
                                         left join t_mdm_org_info m
                                         on m.admin_id=t.user_id
                                         where m.org_id=:PARENT_ORG_ID", lstAdmin, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                            //管理员ID
                            string emp_id = dt_admin.Rows.Count > 0 ? dt_admin.Rows[0][0].ToString() : dic["EMP_ID"];
                            // emp_id is the first admin employee found, or the caller's EMP_ID
                            // when there is none. An empty value throws, and the catch turns that
                            // into a rollback and a DataAccessException with the same message.
                            // EMP_IDS is written back into the caller's dictionary.
                            if (emp_id != "")
                            {
                                dic["EMP_IDS"] = emp_id;
                            }
                            else
                            {
                                throw new DataAccessException("该组织无管理员！");
                            }
                            //绑定仓库和人员关系表
                            List<Parameter> lstRel = new List<Parameter>();
                            // Both the employee and the warehouse id are bound so the existence
                            // check below matches the exact pair.
                            Parameter para_emp = new Parameter();
                            para_emp.parameterName = "EMP_ID";
                            para_emp.parameterValue = emp_id;
                            lstRel.Add(para_emp);
                            Parameter para_wh = new Parameter();
                            para_wh.parameterName = "WAREHOUSE_ID";
                            para_wh.parameterValue = dic["WAREHOUSE_ID"].ToString();
                            lstRel.Add(para_wh);
                            // Inserts the link only when this employee-warehouse pair is absent,
                            // so repeated saves add no duplicate rows. The third argument here is
                            // a fresh GUID rather than the UNIQUE_FLAG entry.
                            DataTable dt_emp_wh = DBVairable.QueryDataByVairableWithTrans(@"SELECT * FROM T_MDM_EMP_WAREHOUSE_REL WHERE EMP_ID=:EMP_ID AND WAREHOUSE_ID=:WAREHOUSE_ID", lstRel, StringHelper.GetGUID(), strans);
                            if (dt_emp_wh.Rows.Count == 0)
                            {
                                IDictionary<string, string> idicRel = new Dictionary<string, string>();
                                // The link row gets its own fresh GUID. Its EMP_ID comes from
                                // EMP_IDS, set above to emp_id, and CREATOR and MODIFIER are
                                // copied from the request.
                                idicRel["EMP_WAREHOUSE_ID"] = StringHelper.GetGUID();
                                idicRel["EMP_ID"] = dic["EMP_IDS"].ToString();
                                idicRel["WAREHOUSE_ID"] = dic["WAREHOUSE_ID"].ToString();
                                idicRel["CREATOR"] = dic["CREATOR"].ToString();
                                idicRel["MODIFIER"] = dic["MODIFIER"].ToString();
                                // Part of strans, so the link is committed or rolled back together
                                // with the warehouse node's rows.
                                int res_er = DBVairable.UpdateDataByVairableWithTrans(@" insert into T_MDM_EMP_WAREHOUSE_REL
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
                                    :MODIFIER
                                    )", idicRel, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                            }

                        }
                        //插入MDM部门表
                        //添加部门
                        idic = dic.DicFilterToNew(@"WAREHOUSE_ID,ORG_ID,ORG_NAME,ORG_CODE,ORG_DESC,CREATOR,MODIFIER,ORG_ROOT_ID,PARENT_DEPT_ID");
                        // Warehouse nodes use WAREHOUSE_ID as DEPT_ID, org_id, ATTRIBUTE1,
                        // org_realation_id and relation ATTRIBUTE1, so one id ties all rows
                        // together. CheckDept and QueryWareHouseByORGid find the node by that id.
                        strSql.Append(@"insert into T_MDM_ORG_DEPT(DEPT_ID,ORG_ID,DEPT_CODE,DEPT_NAME,IS_DLR_DEPT,DEPT_DESC,CREATOR,MODIFIER,PARENT_DEPT_ID,built_in,dept_type)
                                    values(:WAREHOUSE_ID,:ORG_ROOT_ID,:ORG_CODE,:ORG_NAME,'0',:ORG_DESC,:CREATOR,:MODIFIER,:PARENT_DEPT_ID,'0','5')");
                        // The WAREHOUSE_ID key must be present in dic for this binding.
                        succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                        strSql.Clear();
                        //插入TEAPD的组织结构表

                        idic = dic.DicFilterToNew(@"ORG_ID,WAREHOUSE_ID,PARENT_ORG_ID,CAR_BRAND_CODE,ORG_CODE,
                                                                                                   ORG_NAME,ORG_ORDER,ORG_DESC,ORG_LAYER,ENABLED,ORG_TYPE,COMPANYID,CREATOR,MODIFIER,PARENT_LIST");
                        IDictionary<string, string> idic1 = idic;
                        // Aliasing works as on the department path, with the warehouse id appended
                        // instead of uuid. Example: 'R,A' with WAREHOUSE_ID 'W9' becomes 'R,A,W9'.
                        idic1["PARENT_LIST"] = idic1["PARENT_LIST"] + "," + idic["WAREHOUSE_ID"];
                        strSql.Append(@"insert into t_eap_sys_organization(org_id,parent_org_id,org_code,org_name,org_order,org_desc,org_layer,enabled,CREATED_BY,LAST_UPDATED_BY,org_type,companyid,ATTRIBUTE1,parent_org_id_list)
                            VALUES(:WAREHOUSE_ID,:PARENT_ORG_ID,:ORG_CODE,:ORG_NAME,:ORG_ORDER,:ORG_DESC,:ORG_LAYER,:ENABLED,:CREATOR,:MODIFIER,:ORG_TYPE,:COMPANYID,:WAREHOUSE_ID,:PARENT_LIST)");
                        // WAREHOUSE_ID is bound twice, as org_id and as ATTRIBUTE1, so the
                        // organization's department join resolves to the department row inserted
                        // above.
                        succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                        strSql.Clear();
                        //插入t_eap_sys_organization_real表
                        idic = dic.DicFilterToNew(@"WAREHOUSE_ID,ORG_ID,PARENT_ORG_REL_ID,ORG_NAME,ORG_CODE,
                                                                                                   ENABLED,CREATOR,MODIFIER");
                        // The relation row's id, org id and ATTRIBUTE1 are all the warehouse id.
                        // Its parent comes from PARENT_ORG_REL_ID, as on the department path.
                        strSql.Append(@"insert into t_eap_sys_organization_real(org_realation_id,org_id,
                                parent_org_realation_id,org_name,org_code,enabled,created_by,last_updated_by,created_time,ATTRIBUTE1)
                                values(:WAREHOUSE_ID,:WAREHOUSE_ID,:PARENT_ORG_REL_ID,:ORG_NAME,:ORG_CODE,:ENABLED,:CREATOR,:MODIFIER,SYSTIMESTAMP(3),:WAREHOUSE_ID)");
                        succ = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString(), strans);
                    }
                }
                // Commit happens only after every statement of the chosen path returned without
                // throwing. succ is then set to 1 whatever the last statement returned.
                strans.Commit();
                succ = 1;
            }
            catch (Exception exp)
            {
                // Any exception from a statement or from the missing-admin check rolls back all
                // writes made on strans. Only the message is passed on in the new
                // DataAccessException.
                strans.Rollback();
                succ = 0;
                throw new DataAccessException(exp.Message);

            }
            // Reached only after a commit, so the value here is 1. The -1 path returns earlier.
            return succ;
        }


        /// <summary>
        /// 修改部门的时候检索该部门下的岗位
        /// </summary>
        public DataTable GetAllPositionByDeptID(IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            // The first argument is a query key, not SQL text. dic is passed through unchanged,
            // with this class's conn as the connection name.
            dt = DBHelper.QueryDataWithConnection("CYVATRA/系统公共/组织权限/获取部门岗位列表",dic,conn);
            return dt;
        }
    

        /// <summary>
        /// 获取大区节点信息
        /// </summary>
        public DataTable GetALLBigAreaList(IDictionary<string, string> dic)
        {
            // Filters are added only for keys present with non-blank values. WHERE 1=1 lets every
            // append begin with AND. With no filters, every big area is returned ordered by brand
            // code and then by id.
            StringBuilder strSql = new StringBuilder();
            Dictionary<string, string> lstd = new Dictionary<string, string>();
            strSql.Append(@"  select t.big_area_id,t.area_id,t.big_area_code,t.big_area_name,t.car_brand_code,t1.area_name,t.is_enable,t2.car_brand_cn,t.car_brand_code
                               from T_MDM_ORG_BIG_AREA t left join t_mdm_org_zone t1 on t.area_id=t1.area_id
                               left join t_mdm_car_brand t2 on t.car_brand_code=t2.car_brand_code where 1=1
                               ");

            if (dic.ContainsKey("BIG_AREA_NAME") && !string.IsNullOrWhiteSpace(dic["BIG_AREA_NAME"]))
            {
                strSql.Append(@" and t.BIG_AREA_NAME like @BIG_AREA_NAME");
                // Wrapped for a contains match. Example: 'East' binds '%East%' and matches 'North
                // East'.
                lstd["BIG_AREA_NAME"] = "%" + dic["BIG_AREA_NAME"].ToString() + "%";
            }
            if (dic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrWhiteSpace(dic["CAR_BRAND_CODE"]))
            {
                strSql.Append(@" and t.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                lstd["CAR_BRAND_CODE"] = dic["CAR_BRAND_CODE"];
            }
            if (dic.ContainsKey("AREA_ID") && !string.IsNullOrWhiteSpace(dic["AREA_ID"]))
            {
                strSql.Append(@" and t.AREA_ID=@AREA_ID");
                lstd["AREA_ID"] = dic["AREA_ID"];
            }
            strSql.Append(@" order by t.car_brand_code,t.big_area_id");
            DataTable dt = new DataTable();
            // lstd is a name/value dictionary here, not a Parameter list. QueryDataByVairable is
            // called with both shapes across this class.
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lstd, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }
        /// <summary>
        /// 保存大区
        /// </summary>
        public int SaveBigAreaInfo(IDictionary<string, string> dic)
        {
            // A non-empty BIG_AREA_ID updates the big area and then copies its CAR_BRAND_CODE to
            // the small areas under it. Otherwise a new big area is inserted. The two updates are
            // separate calls with no shared transaction object.
            int succ = 0;
            StringBuilder strSql = new StringBuilder();
            if (dic.ContainsKey("BIG_AREA_ID") && dic["BIG_AREA_ID"] != string.Empty)
            {
                IDictionary<string, string> idic = dic.DicFilterToNew(@"AREA_ID,BIG_AREA_CODE,BIG_AREA_NAME,CAR_BRAND_CODE,
                                                                                                   USER_ID,ENABLED,BIG_AREA_ID");
                strSql.Append(@" update T_MDM_ORG_BIG_AREA t set t.area_id=:AREA_ID,t.big_area_code=:BIG_AREA_CODE,
                t.big_area_name=:BIG_AREA_NAME,t.car_brand_code=:CAR_BRAND_CODE,t.modifier=:USER_ID,t.IS_ENABLE=:ENABLED
                where t.big_area_id=:BIG_AREA_ID");
                // USER_ID is written as the modifier, and ENABLED is written to IS_ENABLE.
                succ = DBVairable.UpdateDataByVairable(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString());

                strSql.Clear();
                idic.Clear();


                // Keeps each small area's car_brand_code in step with its big area, which
                // GetALLSmallAreaList orders by. succ ends up as this second call's result.
                idic = dic.DicFilterToNew(@"CAR_BRAND_CODE,BIG_AREA_ID");
                strSql.Append(@"update t_mdm_org_small_area t set t.car_brand_code=:CAR_BRAND_CODE where t.big_area_id=:BIG_AREA_ID");
                succ = DBVairable.UpdateDataByVairable(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            else
            {
                IDictionary<string, string> idic = dic.DicFilterToNew(@"AREA_ID,BIG_AREA_CODE,BIG_AREA_NAME,CAR_BRAND_CODE,
                                                                                                   USER_ID,ENABLED,BIG_AREA_ID");
                // The id comes from sys_guid() in the database, and USER_ID fills both CREATOR and
                // MODIFIER. BIG_AREA_ID is in the filter list but is not used by this statement.
                strSql.Append(@"insert into T_MDM_ORG_BIG_AREA(Big_Area_Id,Area_Id,Big_Area_Code,BIG_AREA_NAME,Car_Brand_Code,CREATOR,MODIFIER,IS_ENABLE)
                                values(sys_guid(),:AREA_ID,:BIG_AREA_CODE,:BIG_AREA_NAME,:CAR_BRAND_CODE,:USER_ID,:USER_ID,:ENABLED)");
                succ = DBVairable.UpdateDataByVairable(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            return succ;
        }
        /// <summary>
        /// 区域
        /// </summary>
        public DataTable GetZoneList(IDictionary<string, string> dic)
        {
            // Lists only zones with is_enable '1', ordered by brand and then id.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.area_id,t.area_name,t.car_brand_code,t.area_code,t1.car_brand_cn 
                            from t_mdm_org_zone t left join t_mdm_car_brand t1 on t.car_brand_code=t1.car_brand_code
                            where t.is_enable='1' ");
            IDictionary<string, string> lstd = new Dictionary<string, string>();
            if (dic.ContainsKey("AREA_NAME") && !string.IsNullOrWhiteSpace(dic["AREA_NAME"].ToString()))
            {
                // Non-blank names are wrapped for a contains match. Example: 'Hua' binds '%Hua%'.
                // Blank or missing filters add nothing.
                strSql.Append(@"  and t.AREA_NAME like @AREA_NAME ");
                lstd["AREA_NAME"] = "%" + dic["AREA_NAME"] + "%";
            }
            if (dic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrWhiteSpace(dic["CAR_BRAND_CODE"].ToString()))
            {
                strSql.Append(@"  and t.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                lstd["CAR_BRAND_CODE"] = dic["CAR_BRAND_CODE"];
            }
            strSql.Append(@" order by t.CAR_BRAND_CODE,t.AREA_ID");
            DataTable dt = new DataTable();
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lstd, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }
        /// <summary>
        /// 保存区域
        /// </summary>
        public int SaveZoneInfo(IDictionary<string, string> dic)
        {
            // The update changes only code and name, leaving brand and creator as they were. The
            // insert also sets the brand, uses USER_ID for creator and modifier, and takes its id
            // from sys_guid().
            int succ = 0;
            StringBuilder strSql = new StringBuilder();
            if (dic.ContainsKey("AREA_ID") && dic["AREA_ID"] != string.Empty)
            {
                IDictionary<string, string> idic = dic.DicFilterToNew(@"AREA_CODE,AREA_NAME,AREA_ID");
                strSql.Append(@" update t_mdm_org_zone t set t.area_code=:AREA_CODE,t.area_name=:AREA_NAME where t.area_id=:AREA_ID");
                succ = DBVairable.UpdateDataByVairable(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            else
            {
                IDictionary<string, string> idic = dic.DicFilterToNew(@"AREA_CODE,AREA_NAME,USER_ID,CAR_BRAND_CODE");
                strSql.Append(@"insert into t_mdm_org_zone(area_id,area_code,area_name,creator,modifier,car_brand_code)
                                values(sys_guid(),:AREA_CODE,:AREA_NAME,:USER_ID,:USER_ID,:CAR_BRAND_CODE)");
                succ = DBVairable.UpdateDataByVairable(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            return succ;
        }
        /// <summary>
        /// 获取大大区组织
        /// </summary>
        public DataTable GetALLSmallAreaList(IDictionary<string, string> dic)
        {
            // Unlike the big-area and zone lists, each filter here is added whenever its key
            // exists, even with an empty value. For example, ENABLED = '' still adds the is_enable
            // condition.
            StringBuilder strSql = new StringBuilder();
            IDictionary<string, string> lstd = new Dictionary<string, string>();
            strSql.Append(@" select t.small_area_id,t.big_area_id,t.small_area_code,t.small_area_name,t1.big_area_name,t.is_enable,t1.car_brand_code,t2.car_brand_cn
                             from t_mdm_org_small_area t left join t_mdm_org_big_area t1 on t.big_area_id= t1.big_area_id 
                             left join t_mdm_car_brand t2 on t1.car_brand_code=t2.car_brand_code                            
                             where 1=1 ");
            List<Parameter> lst = new List<Parameter>();

            if (dic.ContainsKey("BRAND_CODE"))
            {
                // The brand filter reads the parent big area's brand through t1. The final
                // ordering uses the small area's own car_brand_code column.
                strSql.Append(@" and  t1.car_brand_code= :BRAND_CODE ");
                Parameter para_0 = new Parameter();
                para_0.parameterName = "BRAND_CODE";
                para_0.parameterValue = dic["BRAND_CODE"];
                lst.Add(para_0);
            }
            if (dic.ContainsKey("BIG_AREA_ID"))
            {
                strSql.Append(@" and t.big_area_id=:BIG_AREA_ID  ");
                Parameter para_1 = new Parameter();
                para_1.parameterName = "BIG_AREA_ID";
                para_1.parameterValue = dic["BIG_AREA_ID"];
                lst.Add(para_1);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                strSql.Append(@" and t.is_enable=:ENABLED  ");
                Parameter para_2 = new Parameter();
                para_2.parameterName = "ENABLED";
                para_2.parameterValue = dic["ENABLED"];
                lst.Add(para_2);
            }
            if (dic.ContainsKey("SMALL_AREA_NAME"))
            {
                strSql.Append(@" and t.small_area_name like :SMALL_AREA_NAME  ");
                Parameter para_3 = new Parameter();
                para_3.parameterName = "SMALL_AREA_NAME";
                // Wrapped for a contains match. Example: 'Su' binds '%Su%'.
                para_3.parameterValue = "%" + dic["SMALL_AREA_NAME"] + "%";
                lst.Add(para_3);
            }
            strSql.Append(@" order by t.CAR_BRAND_CODE,t.SMALL_AREA_ID");
            DataTable dt = new DataTable();
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }
        /// <summary>
        /// 保存大大区
        /// </summary>
        public int SaveSmallAreaInfo(IDictionary<string, string> dic)
        {
            // Uses the same insert-or-update split as the other area saves, keyed on a non-empty
            // SMALL_AREA_ID. An update can move the small area under another BIG_AREA_ID and sets
            // its brand directly from CAR_BRAND_CODE.
            int succ = 0;
            StringBuilder strSql = new StringBuilder();
            if (dic.ContainsKey("SMALL_AREA_ID") && dic["SMALL_AREA_ID"] != string.Empty)
            {
                IDictionary<string, string> idic = dic.DicFilterToNew(@"BIG_AREA_ID,SMALL_AREA_CODE,SMALL_AREA_NAME,USER_ID,
                                                                                                   ENABLED,CAR_BRAND_CODE,SMALL_AREA_ID");
                strSql.Append(@" update t_mdm_org_small_area t set t.big_area_id=:BIG_AREA_ID,t.small_area_code=:SMALL_AREA_CODE,
                                t.small_area_name=:SMALL_AREA_NAME,t.modifier=:USER_ID,t.IS_ENABLE=:ENABLED,t.car_brand_code=:CAR_BRAND_CODE
                                where t.small_area_id=:SMALL_AREA_ID");
                succ = DBVairable.UpdateDataByVairable(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            else
            {
                // The insert takes its id from sys_guid() and uses USER_ID for both creator and
                // modifier.
                IDictionary<string, string> idic = dic.DicFilterToNew(@"BIG_AREA_ID,SMALL_AREA_CODE,SMALL_AREA_NAME,USER_ID,
                                                                                                   ENABLED,CAR_BRAND_CODE");
                strSql.Append(@"insert into t_mdm_org_small_area(small_area_id,big_area_id,small_area_code,small_area_name,creator,modifier,is_enable,car_brand_code)
                                values(sys_guid(),:BIG_AREA_ID,:SMALL_AREA_CODE,:SMALL_AREA_NAME,:USER_ID,:USER_ID,:ENABLED,:CAR_BRAND_CODE)");
                succ = DBVairable.UpdateDataByVairable(strSql.ToString(), idic, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            return succ;
        }
        /// <summary>
        /// 获取省份信息
        /// </summary>
        public DataTable GetProvinceList(IDictionary<string, string> dic)
        {
            // PROVINCE_NAME is bound as given with no '%' added. 'He%' matches names starting with
            // 'He', while 'He' alone matches only that exact name.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // decode turns is_enable 1 into '是' and 0 into '否' in a display column. Any other
            // value gives null there.
            strSql.Append(@"SELECT T.PROVINCE_ID ,T.PROVINCE_NAME ,t.province_code,t.is_enable,decode(t.is_enable,1,'是',0,'否') as 是否可用,t.order_no
                            FROM T_MDM_ORG_PROVINCE T where 1=1 ");
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("PROVINCE_NAME"))
            {
                strSql.Append(@" and  t.province_name like :p0 ");
                Parameter para_0 = new Parameter();
                para_0.parameterName = "p0";
                para_0.parameterValue = dic["PROVINCE_NAME"];
                lst.Add(para_0);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                strSql.Append(@"and t.is_enable = :p1");
                Parameter para_1 = new Parameter();
                para_1.parameterName = "p1";
                para_1.parameterValue = dic["ENABLED"];
                lst.Add(para_1);
            }
            strSql.Append(@" order by t.order_no ");
            // Rows are ordered by order_no, the display order that SaveProvinceInfo writes from
            // ORDER_NO.
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }
        /// <summary>
        /// 保存省份信息
        /// </summary>
        public int SaveProvinceInfo(IDictionary<string, string> dic)
        {
            // The update and insert texts share the names p0 to p5. The id p4 is added only on
            // update, and every other parameter is added only when its key exists.
            int succ = 0;
            StringBuilder strSql = new StringBuilder();
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("PROVINCE_ID") && dic["PROVINCE_ID"] != string.Empty)
            {
                strSql.Append(@"update T_MDM_ORG_PROVINCE t set t.province_code=:p0,t.province_name=:p1,t.modifier=:p2,t.is_enable=:p3,t.order_no=:p5
                                where t.province_id=:p4");
                Parameter para_4 = new Parameter();
                para_4.parameterName = "p4";
                para_4.parameterSize = 36;
                para_4.parameterValue = dic["PROVINCE_ID"];
                lst.Add(para_4);
            }
            else
            {
                // The insert binds p2 (USER_ID) to both Creator and Modifier and lets sys_guid()
                // generate the id. p4 is not used on this path.
                strSql.Append(@" insert into T_MDM_ORG_PROVINCE(PROVINCE_ID,PROVINCE_CODE,PROVINCE_NAME,Creator,Modifier,is_enable,order_no)
                values(sys_guid(),:p0,:p1,:p2,:p2,:p3,:p5)");
            }
            if (dic.ContainsKey("PROVINCE_CODE"))
            {
                Parameter para_0 = new Parameter();
                para_0.parameterName = "p0";
                para_0.parameterValue = dic["PROVINCE_CODE"];
                lst.Add(para_0);
            }
            if (dic.ContainsKey("PROVINCE_NAME"))
            {
                Parameter para_1 = new Parameter();
                para_1.parameterName = "p1";
                para_1.parameterValue = dic["PROVINCE_NAME"];
                lst.Add(para_1);
            }
            if (dic.ContainsKey("USER_ID"))
            {
                Parameter para_2 = new Parameter();
                para_2.parameterName = "p2";
                para_2.parameterValue = dic["USER_ID"];
                lst.Add(para_2);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                Parameter para_3 = new Parameter();
                para_3.parameterName = "p3";
                para_3.parameterValue = dic["ENABLED"];
                lst.Add(para_3);
            }
            if (dic.ContainsKey("ORDER_NO"))
            {               
                Parameter para_3 = new Parameter();
                para_3.parameterName = "p5";
                para_3.parameterValue = dic["ORDER_NO"];
                lst.Add(para_3);
            }
            // The CountryArea province refresh follows the write. It runs only if
            // UpdateDataByVairable returns, so a thrown error skips it.
            succ = DBVairable.UpdateDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            CountryArea.RefreshProvinceInfo();
            return succ;
        }

        /// <summary>
        /// 获取城市信息
        /// </summary>
        public DataTable GetCityList(IDictionary<string, string> dic)
        {
            // The city name is bound without added wildcards, as for provinces. Ordering by the
            // province's order_no and then the city's groups cities under their province in
            // display order.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.city_id,t.province_id,t.small_area_id,t.city_code,t.city_name,t.is_enable,t1.small_area_name,t2.province_name,decode(t.is_enable,1,'是',0,'否') as 是否可用,t.order_no
                            from t_mdm_org_city t left join t_mdm_org_small_area t1 on t.small_area_id= t1.small_area_id
                            left join t_mdm_org_province t2 on t.province_id= t2.province_id
                            WHERE 1=1 ");
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("PROVINCE_ID"))
            {
                strSql.Append(@"and T.PROVINCE_ID =:p0 ");
                Parameter para_0 = new Parameter();
                para_0.parameterName = "p0";
                para_0.parameterSize = 36;
                para_0.parameterValue = dic["PROVINCE_ID"];
                lst.Add(para_0);
            }
            if (dic.ContainsKey("SMALL_AREA_ID"))
            {
                strSql.Append(@"and t.small_area_id =:p1 ");
                Parameter para_1 = new Parameter();
                para_1.parameterName = "p1";
                para_1.parameterSize = 36;
                para_1.parameterValue = dic["SMALL_AREA_ID"];
                lst.Add(para_1);
            }
            if (dic.ContainsKey("CITY_NAME"))
            {
                strSql.Append(@"and t.city_name like :p2 ");
                Parameter para_2 = new Parameter();
                para_2.parameterName = "p2";
                para_2.parameterValue = dic["CITY_NAME"];
                lst.Add(para_2);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                strSql.Append(@"and t.is_enable = :p3");
                Parameter para_3 = new Parameter();
                para_3.parameterName = "p3";
                para_3.parameterValue = dic["ENABLED"];
                lst.Add(para_3);
            }
            strSql.Append(@" order by t2.order_no,t.order_no");
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }
        /// <summary>
        /// 保存城市信息
        /// </summary>
        public int SaveCityInfo(IDictionary<string, string> dic)
        {
            // Keyed on a non-empty CITY_ID bound as p6. The insert writes City_Level as '', uses
            // p4 (USER_ID) for CREATOR and Modifier, and takes its id from sys_guid().
            int succ = 0;
            StringBuilder strSql = new StringBuilder();
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("CITY_ID") && dic["CITY_ID"] != string.Empty)
            {
                strSql.Append(@"update T_MDM_ORG_CITY t set t.province_id =:p0,t.small_area_id=:p1,t.city_code=:p2,t.city_name=:p3,t.modifier=:p4,t.is_enable=:p5,t.order_no=:p7
                            where t.city_id=:p6");
                Parameter para_6 = new Parameter();
                para_6.parameterName = "p6";
                para_6.parameterSize = 36;
                para_6.parameterValue = dic["CITY_ID"];
                lst.Add(para_6);
            }
            else
            {
                strSql.Append(@" insert into T_MDM_ORG_CITY(City_Id,Province_Id,Small_Area_Id,City_Code,City_Name,City_Level,CREATOR,Modifier,is_enable,order_no)
                                values(sys_guid(),:p0,:p1,:p2,:p3,'',:p4,:p4,:p5,:p7)");
            }
            // Each value parameter is added only when its key exists, and the same names serve
            // both statement texts.
            if (dic.ContainsKey("PROVINCE_ID"))
            {
                Parameter para_0 = new Parameter();
                para_0.parameterName = "p0";
                para_0.parameterSize = 36;
                para_0.parameterValue = dic["PROVINCE_ID"];
                lst.Add(para_0);
            }
            if (dic.ContainsKey("SMALL_AREA_ID"))
            {
                Parameter para_1 = new Parameter();
                para_1.parameterName = "p1";
                para_1.parameterSize = 36;
                para_1.parameterValue = dic["SMALL_AREA_ID"];
                lst.Add(para_1);
            }
            if (dic.ContainsKey("CITY_CODE"))
            {
                Parameter para_2 = new Parameter();
                para_2.parameterName = "p2";
                para_2.parameterValue = dic["CITY_CODE"];
                lst.Add(para_2);
            }
            if (dic.ContainsKey("CITY_NAME"))
            {
                Parameter para_3 = new Parameter();
                para_3.parameterName = "p3";
                para_3.parameterValue = dic["CITY_NAME"];
                lst.Add(para_3);
            }
            if (dic.ContainsKey("USER_ID"))
            {
                Parameter para_4 = new Parameter();
                para_4.parameterName = "p4";
                para_4.parameterValue = dic["USER_ID"];
                lst.Add(para_4);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                Parameter para_5 = new Parameter();
                para_5.parameterName = "p5";
                para_5.parameterValue = dic["ENABLED"];
                lst.Add(para_5);
            }
            if (dic.ContainsKey("ORDER_NO"))
            {
                Parameter para_7 = new Parameter();
                para_7.parameterName = "p7";
                para_7.parameterValue = dic["ORDER_NO"];
                lst.Add(para_7);
            }
            succ = DBVairable.UpdateDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            // Runs only after the write returns, refreshing CountryArea's city data.
            CountryArea.RefreshCityInfo();
            return succ;
        }

        /// <summary>
        /// 获取县区信息
        /// </summary>
        public DataTable GetCommunityList(IDictionary<string, string> dic)
        {
            // Counties join their city with a left join, but the province with an inner join on
            // t1.province_id. A county whose city or province row is missing therefore does not
            // appear.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.county_id,t.city_id,t1.city_name,prov.province_id,prov.province_name,t.county_code,t.county_name,t.is_enable,t1.city_name,decode(t.is_enable,1,'是',0,'否') as 是否可用 
                            from t_mdm_org_community t left join t_mdm_org_city t1 on t.city_id=t1.city_id inner join t_mdm_org_province prov on t1.province_id= prov.province_id
                            where 1=1 ");
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("PROVINCE_ID"))
            {
                strSql.Append(@" and prov.province_id=:p3 ");
                Parameter para_3 = new Parameter();
                para_3.parameterName = "p3";
                para_3.parameterSize = 36;
                para_3.parameterValue = dic["PROVINCE_ID"];
                lst.Add(para_3);
            }
            if (dic.ContainsKey("CITY_ID"))
            {
                strSql.Append(@"and T.CITY_ID =:p0 ");
                Parameter para_0 = new Parameter();
                para_0.parameterName = "p0";
                para_0.parameterSize = 36;
                para_0.parameterValue = dic["CITY_ID"];
                lst.Add(para_0);
            }
            // The name filter key is spelled COMMNUNITY_NAME and is bound as given, so wildcards
            // must come from the caller.
            if (dic.ContainsKey("COMMNUNITY_NAME"))
            {
                strSql.Append(@"and t.county_name like :p1 ");
                Parameter para_1 = new Parameter();
                para_1.parameterName = "p1";
                para_1.parameterValue = dic["COMMNUNITY_NAME"];
                lst.Add(para_1);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                strSql.Append(@"and t.is_enable = :p2");
                Parameter para_2 = new Parameter();
                para_2.parameterName = "p2";
                para_2.parameterValue = dic["ENABLED"];
                lst.Add(para_2);
            }
            // Ordered by province and then by city display order. No column orders counties within
            // one city.
            strSql.Append(@" order by prov.order_no,t1.order_no");
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }

        /// <summary>
        /// 保存县区信息
        /// </summary>
        public int SaveCommunityInfo(IDictionary<string, string> dic)
        {
            // Keyed on a non-empty COUNTY_ID. The insert uses sys_guid() for the id and p3 for
            // both creator and modifier. Counties have no order_no here, unlike provinces and
            // cities.
            int succ = 0;
            StringBuilder strSql = new StringBuilder();
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("COUNTY_ID") && dic["COUNTY_ID"] != string.Empty)
            {
                strSql.Append(@"update t_mdm_org_community t set t.city_id=:p0,t.county_code=:p1,t.county_name=:p2,t.modifier=:p3,t.is_enable=:p4
                                where t.county_id=:p5");
                Parameter para_5 = new Parameter();
                para_5.parameterName = "p5";
                para_5.parameterSize = 36;
                para_5.parameterValue = dic["COUNTY_ID"];
                lst.Add(para_5);
            }
            else
            {
                strSql.Append(@" insert into t_mdm_org_community(county_id,city_id,county_code,county_name,creator,modifier,is_enable)
                values(sys_guid(),:p0,:p1,:p2,:p3,:p3,:p4)");
            }

            if (dic.ContainsKey("CITY_ID"))
            {
                Parameter para_0 = new Parameter();
                para_0.parameterName = "p0";
                para_0.parameterSize = 36;
                para_0.parameterValue = dic["CITY_ID"];
                lst.Add(para_0);
            }
            if (dic.ContainsKey("COUNTY_CODE"))
            {
                Parameter para_1 = new Parameter();
                para_1.parameterName = "p1";
                para_1.parameterValue = dic["COUNTY_CODE"];
                lst.Add(para_1);
            }
            if (dic.ContainsKey("COUNTY_NAME"))
            {
                Parameter para_2 = new Parameter();
                para_2.parameterName = "p2";
                para_2.parameterValue = dic["COUNTY_NAME"];
                lst.Add(para_2);
            }
            if (dic.ContainsKey("USER_ID"))
            {
                Parameter para_3 = new Parameter();
                para_3.parameterName = "p3";
                para_3.parameterValue = dic["USER_ID"];
                lst.Add(para_3);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                Parameter para_4 = new Parameter();
                para_4.parameterName = "p4";
                para_4.parameterValue = dic["ENABLED"];
                lst.Add(para_4);
            }
            succ = DBVairable.UpdateDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            // Runs only after the write returns, refreshing CountryArea's county data.
            CountryArea.RefreshCommunityInfo();
            return succ;
        }


        /// <summary>
        /// 获取组织节点信息
        /// </summary>
        public DataTable GetBelongOrgInfo(IDictionary<string, string> dic)
        {
            // Reads organizations through their relation rows. The org_id-not-null condition drops
            // relation rows that have no matching organization. This method reads COMPANY_ID,
            // while GetALLOrgID and GetMDMOrgInfo read COMPANYID.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.org_id,t.parent_org_id,t.org_name,t.org_code, t.org_desc,t.org_type,t.enabled,t.org_layer,t.COMPANYID,
                            t2.dept_id as dept_id 
                            from  t_eap_sys_organization_real t1 left join t_eap_sys_organization t on t1.org_id=t.org_id
                            left join t_mdm_org_dept t2 on t.attribute1= t2.dept_id
                            where t.org_id is not null  ");
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("COMPANY_ID"))
            {
                strSql.Append(@"and T.COMPANYID =:p0 ");
                Parameter para_5 = new Parameter();
                para_5.parameterName = "p0";
                para_5.parameterSize = 36;
                para_5.parameterValue = dic["COMPANY_ID"];
                lst.Add(para_5);
            }          
            if (dic.ContainsKey("ENABLED"))
            {
                // ENABLED is compared as given. With neither COMPANY_ID nor ENABLED, every linked
                // organization is returned, in org_layer order.
                strSql.Append(@"and t.enabled = :p2");
                Parameter para_2 = new Parameter();
                para_2.parameterName = "p2";
                para_2.parameterValue = dic["ENABLED"];
                lst.Add(para_2);
            }
            strSql.Append(@" order by t.org_layer");


            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }
        /// <summary>
        /// 根据组织ID获取组织业务ID
        /// </summary>
        public DataTable GetOrgInfoByID(IDictionary<string, string> dic)
        {
            // Without ORG_ID the only condition is 1=1, so every relation row comes back. t2 adds
            // car_brand_code and link_id from T_MDM_ORG_INFO; link_id is also the column
            // QueryDLRAuh matches against DLR_ID.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();

            strSql.Append(@" select t.org_code, t.org_desc,t.org_type,t.org_name,t2.org_type,t2.car_brand_code,t2.link_id 
                            from t_eap_sys_organization_real t1 left join t_eap_sys_organization t on t1.org_id=t.org_id
                            left join t_mdm_org_info t2 on t.org_id=t2.org_id
                            where 1=1 ");
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("ORG_ID"))
            {
                strSql.Append(@"and T.org_id =:ORG_ID ");
                Parameter para_5 = new Parameter();
                para_5.parameterName = "ORG_ID";
                para_5.parameterSize = 36;
                para_5.parameterValue = dic["ORG_ID"];
                lst.Add(para_5);
            }
            
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }
        /// <summary>
        /// 获取MDM的组织树
        /// </summary>
        public DataTable GetMDMOrgInfo(IDictionary<string, string> dic)
        {
            // Uses the same joins as GetALLOrgID plus org code, brand and enabled flag, with
            // COMPANYID optional here.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();

            //按照MDM的表来查询组织
            strSql.Append(@"select t.org_realation_id,t.parent_org_realation_id,t.org_name,t1.org_desc,t1.parent_org_id_list,
                            t3.org_type,t2.dept_id,t.org_id,t1.org_layer ,t1.companyid,t2.is_dlr_dept,t.org_code,t3.car_brand_code,t.enabled
                            from t_eap_sys_organization_real t left join t_eap_sys_organization t1 on t.org_id=t1.org_id
                            left join t_mdm_org_dept t2 on t1.attribute1=t2.dept_id
                            left join t_mdm_org_info t3 on t1.org_id=t3.org_id
                            where 1=1");
            List<Parameter> lst = new List<Parameter>();
            if (dic.ContainsKey("COMPANYID"))
            {
                strSql.Append(" and t1.companyid =:COMPANYID");
                Parameter para_1 = new Parameter();
                para_1.parameterName = "COMPANYID";
                para_1.parameterValue = dic["COMPANYID"];
                lst.Add(para_1);
            }
            // Any ALLKEYS entry, whatever its value, includes disabled nodes. Without it, only
            // rows with enabled = '1' are returned.
            if (!dic.ContainsKey("ALLKEYS"))
            {
                strSql.Append(" and t.enabled ='1'");
            }
            // Ordered by org_info type rather than by layer as in GetALLOrgID. Rows whose org_info
            // is missing have a null type.
            strSql.Append(" order by t3.org_type");

            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }

        /// <summary>
        /// 获取组织树信息
        /// </summary>
        public DataTable QueryOrgInfo(IDictionary<string, object> dic)
        {
            //ORG_ID,ORG_CODE,ORG_NAME,ORG_TYPE
            StringBuilder s1 = new StringBuilder();
            // The value-list join supplies the ORG_TYPE display text. ORG_TYPE_NAME is null when
            // no enabled entry matches.
            s1.Append(@"SELECT T.ORG_ID,
                               T.ORG_CODE,
                               T.ORG_NAME,
                               T.ORG_TYPE,
                               V.DIC_VALUE AS ORG_TYPE_NAME,
                               T.CAR_BRAND_CODE,
                               T.LINK_ID,
                               T.IS_ENABLE,
                               DECODE(T.IS_ENABLE, '1', '启用', '0', '禁用 ', '') AS ENABLE_NAME
                          FROM T_MDM_ORG_INFO T
                          LEFT JOIN T_EAP_SYS_VALUES_LIST V
                            ON V.DIC_TYPE = 'ORG_TYPE'
                           AND V.ENABLED = '1'
                           AND V.DIC_KEY = T.ORG_TYPE
                         WHERE 1 = 1");

            IDictionary<string, string> lstd = new Dictionary<string, string>();

            // Filter values go through ToString(), and an empty string skips the filter.
            if (dic.ContainsKey("ORG_CODE") && dic["ORG_CODE"].ToString() != "")
            {
                // LIKE with no added '%', so code and name match exactly unless the caller
                // supplies wildcards, e.g. 'S%'.
                s1.Append(" AND T.ORG_CODE LIKE @ORG_CODE ");
                lstd.Add("ORG_CODE", dic["ORG_CODE"].ToString());
            }
            if (dic.ContainsKey("ORG_NAME") && dic["ORG_NAME"].ToString() != "")
            {
                s1.Append(" AND T.ORG_NAME LIKE @ORG_NAME ");
                lstd.Add("ORG_NAME", dic["ORG_NAME"].ToString());
            }

            if (dic.ContainsKey("ORG_TYPE") && dic["ORG_TYPE"].ToString() != "")
            {
                s1.Append(" AND T.ORG_TYPE = @ORG_TYPE ");
                lstd.Add("ORG_TYPE", dic["ORG_TYPE"].ToString());
            }

            // The most recently updated org_info rows come first.
            s1.Append(" ORDER BY T.LAST_UPDATED_DATE DESC ");
            DataTable dt = DBVairable.QueryDataByVairable(s1.ToString(), lstd, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;

        }

        /// <summary>
        /// 查询经销商权限
        /// </summary>
        public DataTable QueryDLRAuh(IDictionary<string, string> dic)
        {
            var dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // Returns the four update and monitor flag columns of every org_info row whose link_id
            // equals DLR_ID, which is required in dic.
            strSql.Append(@"select t.is_update_org,t.is_update_user,t.is_update_emp,t.is_start_monitor from t_mdm_org_info t where t.link_id=:DLR_ID ");
            List<Parameter> lst = new List<Parameter>();
            Parameter para = new Parameter();
            para.parameterName = "DLR_ID";
            para.parameterValue = dic["DLR_ID"];
            lst.Add(para);
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), lst, dic[StaticConstant.UNIQUE_FLAG]);
            return dt;
        }
        /// <summary>
        /// 获取仓库对应的ORG
        /// </summary>
        public int QueryWareHouseORGByORGid(IDictionary<string, object> idic)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // COUNT(*) returns one row even when nothing matches, so Rows[0][0] is read directly.
            // The result counts T_MDM_ORG_WAREHOUSE rows whose WAREHOUSE_ORG_ID matches org_id.
            sql.Sql(@"SELECT COUNT(*) FROM T_MDM_ORG_WAREHOUSE T WHERE 1=1");
            sql.Condition("org_id", "AND T.WAREHOUSE_ORG_ID=@org_id", DbDataType.like);
            return int.Parse(sql.Query(idic).Rows[0][0].ToString());
        }
        /// <summary>
        /// 查询组织类型是否为5(仓库）
        /// </summary>
        public int QueryWareHouseByORGid(IDictionary<string, object> idic)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // A non-zero count means org_id is a warehouse id. That matches SaveOrgInfo using
            // WAREHOUSE_ID as a warehouse node's org_id.
            sql.Sql(@"SELECT COUNT(*) FROM T_PA_DB_OEM_WAREHOUSE T WHERE 1=1");
            sql.Condition("org_id", "AND T.WAREHOUSE_ID=@org_id", DbDataType.like);
            DataTable dt = sql.Query(idic);
            // Returns 0 if the query yields no rows at all.
            if (dt.Rows.Count == 0)
                return 0;
            int number = int.Parse(dt.Rows[0][0].ToString());
            return number;
        }
        /// <summary>
        /// 查询所有仓库
        /// </summary>
        public IDictionary<string, object> QueryWareHouse(IDictionary<string, object> idic)
        {
            IDictionary<string, object> idc = new Dictionary<string, object>();
            SqlQueryParser sql = new SqlQueryParser();
            // Lists only enabled, non-virtual warehouses. The table is returned under the key
            // 'wareHouse'.
            sql.Sql(@"SELECT T.WAREHOUSE_ID,T.WAREHOUSE_CODE,T.WAREHOUSE_NAME FROM T_PA_DB_OEM_WAREHOUSE T WHERE T.IS_ENABLE='1' AND T.IS_VIRTUAL_STORE='0'");
            idc["wareHouse"] = sql.Query(idic);
            return idc;
        }
        /// <summary>
        /// 根据仓库ID查询对应编码
        /// </summary>
        public IDictionary<string, object> WareHouseComboxChanged(IDictionary<string, object> idic)
        {
            IDictionary<string, object> idc = new Dictionary<string, object>();
            SqlQueryParser sql = new SqlQueryParser();
            // Uses the same enabled, non-virtual restriction as QueryWareHouse. The table holds
            // WAREHOUSE_CODE but is returned under the key 'name'.
            sql.Sql(@"SELECT T.WAREHOUSE_CODE FROM T_PA_DB_OEM_WAREHOUSE T WHERE T.IS_ENABLE='1' AND T.IS_VIRTUAL_STORE='0'");
            sql.Condition("WAREHOUSE_ID", "AND T.WAREHOUSE_ID=@WAREHOUSE_ID", DbDataType.like);
            idc["name"] = sql.Query(idic);
            return idc;
        }


       
        /// <summary>
        /// 查询组织类型
        /// </summary>
        public IDictionary<string, object> selectOrgType(IDictionary<string, object> idic)
        {
            SqlQueryParser sql = new SqlQueryParser();
            IDictionary<string, object> idc = new Dictionary<string, object>();
            sql.Sql(@"SELECT T3.ORG_TYPE
  FROM T_EAP_SYS_ORGANIZATION T1
  LEFT JOIN T_MDM_ORG_INFO T3
    ON T1.ORG_ID = T3.ORG_ID
    WHERE 1=1");
            // The org_id entry is required. It is trimmed into a copy of idic, so the caller's
            // dictionary keeps its original value. Example: ' A1 ' queries 'A1'.
            sql.Condition("org_id", "AND T1.ORG_ID=@org_id", DbDataType.like);
            IDictionary<string, object> queryParam = new Dictionary<string, object>(idic);
            queryParam["org_id"] = idic["org_id"].ToString().Trim();
            DataTable dt = sql.Query(queryParam);
            // type is the first row's ORG_TYPE. A null ORG_TYPE from the left join reads as ''
            // through DBNull.ToString(), the same result as no row.
            if (dt.Rows.Count != 0)
                idc["type"] = dt.Rows[0][0].ToString();
            else
                idc["type"]="";
            return idc;
        }

        /// <summary>
        /// 查询仓库名称
        /// </summary>
        public IDictionary<string, object> QueryWareHouseName(IDictionary<string, object> idic)
        {
            IDictionary<string, object> idc = new Dictionary<string, object>();
            SqlQueryParser sql = new SqlQueryParser();
            // Expects at least one enabled, non-virtual warehouse matching org_id; with none,
            // Rows[0] throws. The stored value is the raw cell object, which is DBNull for a null
            // name.
            sql.Sql(@"SELECT T.WAREHOUSE_NAME FROM T_PA_DB_OEM_WAREHOUSE T WHERE T.IS_ENABLE='1' AND T.IS_VIRTUAL_STORE='0'");
            sql.Condition("org_id", "AND T.WAREHOUSE_ID=@org_id", DbDataType.like);
            idc["name"] = sql.Query(idic).Rows[0][0];
            return idc;
        }


        /// <summary>
        /// 检索仓库是否已被添加
        /// </summary>
        public DataTable CheckDept(IDictionary<string, object> idic)
        {
            DataTable dt = new DataTable();
            SqlQueryParser sql = new SqlQueryParser();
            // Returns the T_MDM_ORG_DEPT rows with the given DEPT_ID. Warehouse nodes are saved
            // with DEPT_ID equal to WAREHOUSE_ID, so a non-empty result means that warehouse
            // already has a department row.
            sql.Sql(@"SELECT * FROM T_MDM_ORG_DEPT WHERE 1=1");
            sql.Condition("DEPT_ID", "AND DEPT_ID=@DEPT_ID", DbDataType.like);
            dt = sql.Query(idic);
            return dt;
        }
    }
}
