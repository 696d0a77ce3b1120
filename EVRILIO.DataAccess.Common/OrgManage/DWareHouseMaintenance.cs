/*
 * Lists warehouse partners and saves one partner with its admin user, role and organization rows.
 * GetPartnerList builds one select from the optional filters in the caller's dictionary.
 * SavePartner runs all of its writes inside one DbTransaction. If WAREHOUSE_ORG_ID is filled in,
 * it updates the existing warehouse. Otherwise it creates the admin user first and then inserts
 * rows keyed by a new GUID. Both methods read StaticConstant.UNIQUE_FLAG from the dictionary and
 * pass it to every DBVairable call. Because SavePartner writes back into the caller's dictionary,
 * that dictionary should not be reused unchanged after a create.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// Reads and maintains warehouse partners together with their admin user, role and organisation
    /// rows.
    /// </summary>
    public class DWareHouseMaintenance
    {
        /// <summary>
        /// 获得合作伙伴列表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetPartnerList(IDictionary<string, string> dic)
        {
            // This empty table is only a placeholder. The result of the query replaces it before
            // the method returns.
            DataTable dt = new DataTable();
            StringBuilder sql = new StringBuilder();
            // The left joins keep warehouses that have no admin user or role. DISTINCT collapses
            // duplicate joined rows.
            sql.Append(@"select distinct t.warehouse_org_id,
       t.warehouse_org_name,
       t.warehouse_org_desc,
       t.warehouse_org_code,
       t.is_enable,
       t1.user_id,
       t1.password,
       t1.org_id,
       t1.user_name,
       t2.emp_id,
       t2.emp_name,
       t3.role_id
  from t_mdm_org_warehouse t
  left join t_eap_sys_user t1
    on t.org_admin_id = t1.user_id
  left join t_mdm_org_employee t2
    on t1.emp_id = t2.emp_id
  left join t_eap_sys_role_user t3
    on t1.user_id = t3.user_id
 where 1 = 1
");

            // Each filter adds an " and" condition together with a parameter of the same name as
            // its colon placeholder. The "where 1 = 1" gives every optional condition something to
            // attach to, and with no filters the query returns every warehouse.
            List<Parameter> para = new List<Parameter>();

            // A filter applies whenever its key is present, even if the value is empty. Keys are
            // looked up exactly as written: warehouse_org_id and warehouse_org_name in lower case,
            // and ENABLED in upper case.
            if (dic.ContainsKey("warehouse_org_id"))
            {
                sql.Append(" and t.warehouse_org_id = :warehouse_org_id");
                Parameter p = new Parameter();
                p.parameterName = "warehouse_org_id";
                p.parameterValue = dic["warehouse_org_id"];
                para.Add(p);
            }
            // For example, a name of "North" is bound as "%North%", so it matches any warehouse
            // name that contains North anywhere.
            if (dic.ContainsKey("warehouse_org_name"))
            {
                sql.Append(" and t.warehouse_org_name like :warehouse_org_name");
                Parameter p = new Parameter();
                p.parameterName = "warehouse_org_name";
                // The wildcards are added here, so callers pass the plain name and get a substring
                // match.
                p.parameterValue = "%" + dic["warehouse_org_name"] + "%";
                para.Add(p);
            }
            if (dic.ContainsKey("ENABLED"))
            {
                // The value is compared with t.is_enable exactly as passed, with no conversion.
                sql.Append(" and t.is_enable = :ENABLED");
                Parameter p = new Parameter();
                p.parameterName = "ENABLED";
                p.parameterValue = dic["ENABLED"];
                para.Add(p);
            }
            // UNIQUE_FLAG must be present in the dictionary. A missing key makes the indexer throw
            // before the query runs.
            dt = DBVairable.QueryDataByVairable(sql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG], null);
            return dt;
        }

        /// <summary>
        /// 保存合作伙伴
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SavePartner(IDictionary<string, string> dic)
        {
            // Each statement overwrites result, so the method returns the count from the last
            // statement of the branch taken, not a total.
            int result = 0;
            StringBuilder sql = new StringBuilder();
            // SaveUser fills userid through its ref argument. The create branch then puts userid
            // into the role, warehouse and org info rows.
            string userid = string.Empty;
            // The transaction is started before the try block so the catch can roll it back.
            System.Data.Common.DbTransaction dbtrans = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                // A missing or empty WAREHOUSE_ORG_ID means a new partner is created.
                if (dic.ContainsKey("WAREHOUSE_ORG_ID") && dic["WAREHOUSE_ORG_ID"] != string.Empty)
                {
                    // This branch needs USER_ID, USER_NAME, PASSWORD, ORG_ID and EMP_ID. A missing
                    // key throws inside the try, so the catch rolls back whatever has already been
                    // written.
                    IDictionary<string, string> dicUser = new Dictionary<string, string>();
                    dicUser["USER_ID"] = dic["USER_ID"];
                    dicUser[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                    dicUser["USER_NAME"] = dic["USER_NAME"];
                    dicUser["PASSWORD"] = dic["PASSWORD"];
                    // For example, a USER_NAME of "wh01" gives the employee name "仓库管理员_wh01". The
                    // create branch builds the name the same way.
                    dicUser["EMP_NAME"] = "仓库管理员_" + dic["USER_NAME"];
                    dicUser["USER_DESC"] = "";
                    dicUser["USER_TYPE"] = "1";
                    dicUser["ORG_ID"] = dic["ORG_ID"];
                    dicUser["EMP_ID"] = dic["EMP_ID"];
                    dicUser["ENABLED"] = "1";
                    dicUser["ACTIVE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The account is valid for five years from the moment of saving.
                    dicUser["DISABLE_DATE"] = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
                    DEmployeeMgr del = new DEmployeeMgr();
                    // The update path still goes through SaveUser, with USER_ID, EMP_ID and ORG_ID
                    // taken from the caller.
                    result = del.SaveUser(dicUser, ref userid, dbtrans);
                    // The keys listed here are exactly the placeholders that the warehouse update
                    // below binds.
                    IDictionary<string, string> dic4wh = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,WAREHOUSE_ORG_DESC,ENABLED,MODIFIER,WAREHOUSE_ORG_CODE,WAREHOUSE_ORG_ID");
                    // Name and code are written to the warehouse, org info, organization and
                    // organization_real tables so that all four stay in step.
                    sql.Append(@"update t_mdm_org_warehouse t set t.WAREHOUSE_ORG_NAME=:WAREHOUSE_ORG_NAME,t.WAREHOUSE_ORG_DESC=:WAREHOUSE_ORG_DESC,
                                t.is_enable=:ENABLED,t.modifier=:MODIFIER,t.WAREHOUSE_ORG_CODE=:WAREHOUSE_ORG_CODE
                                where t.WAREHOUSE_ORG_ID=:WAREHOUSE_ORG_ID");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dic4wh, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    // The builder is cleared before each new Append, so every call executes only
                    // one statement.
                    sql.Clear();
                    // Only t_mdm_org_info also takes ENABLED and MODIFIER. The two sys
                    // organization tables below get just the code and name.
                    IDictionary<string, string> dicOrg = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,ENABLED,MODIFIER,WAREHOUSE_ORG_CODE,WAREHOUSE_ORG_ID");
                    sql.Append(@"update t_mdm_org_info t set t.org_code=:WAREHOUSE_ORG_CODE,t.org_name=:WAREHOUSE_ORG_NAME,t.modifier=:MODIFIER,t.is_enable=:ENABLED
                                    where t.org_id =:WAREHOUSE_ORG_ID");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicOrg, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    sql.Clear();
                    dicOrg.Clear();
                    dicOrg = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,WAREHOUSE_ORG_CODE,WAREHOUSE_ORG_ID");
                    sql.Append(@"update t_eap_sys_organization t set t.org_code=:WAREHOUSE_ORG_CODE,t.org_name=:WAREHOUSE_ORG_NAME 
                                    where t.org_id =:WAREHOUSE_ORG_ID");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicOrg, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    sql.Clear();
                    dicOrg.Clear();
                    dicOrg = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,WAREHOUSE_ORG_CODE,WAREHOUSE_ORG_ID");
                    sql.Append(@"update t_eap_sys_organization_real t set t.org_code=:WAREHOUSE_ORG_CODE,t.org_name=:WAREHOUSE_ORG_NAME 
                                    where t.org_id =:WAREHOUSE_ORG_ID");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicOrg, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    //保存角色用户
                    string sqlRoleUser = @"UPDATE T_EAP_SYS_ROLE_USER /*角色表*/
                                                   SET ROLE_ID   =  @ROLE_ID /*角色ID*/
                                                 WHERE USER_ID   =  @USER_ID /*用户ID*/";//更新角色表
                    // SqlQueryParser statements use @ parameters, whereas the DBVairable
                    // statements use colon parameters.
                    result = SqlQueryParser.Update(sqlRoleUser, dic, dbtrans, new string[] { "ROLE_ID", "USER_ID" });
                }
                else
                {
                    // This branch creates the user, its role link, the warehouse, three
                    // organization rows and the employee-warehouse links, in that order.
                    DEmployeeMgr del = new DEmployeeMgr();
                    #region 用户存在验证
                    // Checked before any write, so a duplicate user name aborts with nothing
                    // changed.
                    if (del.UserExisits(dic))
                    {
                        // The exception is thrown inside the try, so the catch still runs. It
                        // rolls back and wraps this message again in a DataAccessException.
                        throw new DataAccessException("用户名已存在，请重新选择用户名");
                    }
                    #endregion
                    // This one GUID is the key of the warehouse, org info, organization and
                    // organization_real rows. It is also the employee's DLR_ID and ORG_ID when the
                    // admin is auto-created.
                    string whid = StringHelper.GetGUID();
                    // Exactly one of the two branches below fills emp_id and org_id.
                    string emp_id = string.Empty;
                    string org_id = string.Empty;
                    // Only the presence of the key matters; its value is ignored.
                    if (dic.ContainsKey("AUTOCREATED"))
                    {
                        IDictionary<string, string> dicemp = new Dictionary<string, string>();
                        dicemp["CODE"] = dic["WAREHOUSE_ORG_CODE"];
                        dicemp["EMP_CODE"] = "PartAdmin";
                        dicemp["EMP_NAME"] = "仓库管理员_" + dic["USER_NAME"];
                        dicemp["CREATOR"] = dic["CREATOR"];
                        dicemp["MODIFIER"] = dic["CREATOR"];
                        dicemp["DLR_ID"] = whid;
                        result = del.CreateSimpleEmployee(dicemp, ref emp_id, dic[StaticConstant.UNIQUE_FLAG], dbtrans);
                        // In the auto-created case, the admin user's organization is the new
                        // warehouse itself.
                        org_id = whid;
                    }
                    else
                    {
                        // Without AUTOCREATED, the caller must supply EMP_ID and ORG_ID.
                        emp_id = dic["EMP_ID"];
                        org_id = dic["ORG_ID"];
                    }
                    // Unlike the update branch, no USER_ID is passed here. The new user's id comes
                    // back in userid.
                    IDictionary<string, string> dicUser = new Dictionary<string, string>();
                    dicUser[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                    dicUser["USER_NAME"] = dic["USER_NAME"];
                    dicUser["PASSWORD"] = dic["PASSWORD"];
                    dicUser["USER_DESC"] = "";
                    dicUser["USER_TYPE"] = "1";
                    dicUser["ORG_ID"] = org_id;
                    dicUser["EMP_NAME"] = "仓库管理员_" + dic["USER_NAME"];
                    dicUser["EMP_ID"] = emp_id;
                    dicUser["ENABLED"] = "1";
                    dicUser["ACTIVE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    dicUser["DISABLE_DATE"] = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
                    // SaveUser must run first because the role and warehouse inserts below use the
                    // userid it returns.
                    result = del.SaveUser(dicUser, ref userid, dbtrans);
                    sql.Clear();
                    // The dictionary is reused so that it holds only ROLE_ID. The statement binds
                    // only :ROLE_ID, and userid is placed directly into the SQL text.
                    dicUser.Clear();
                    dicUser["ROLE_ID"] = dic["ROLE_ID"];
                    sql.Append(@"insert into t_eap_sys_role_user(table_id,role_id,user_id) 
                                    values(sys_guid(),:ROLE_ID,'" + userid + "')");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicUser, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    sql.Clear();
                    IDictionary<string, string> dicwh = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,WAREHOUSE_ORG_DESC,CAR_BRAND_CODE,CREATOR,ENABLED,MODIFIER,WAREHOUSE_ORG_CODE");
                    // userid is stored as ORG_ADMIN_ID. GetPartnerList joins on that column to
                    // find the admin user, employee and role for each warehouse.
                    sql.Append(@"insert into T_MDM_ORG_WAREHOUSE(WAREHOUSE_ORG_ID,WAREHOUSE_ORG_NAME,WAREHOUSE_ORG_DESC,
                                ORG_ADMIN_ID,CREATOR,is_enable,MODIFIER,WAREHOUSE_ORG_CODE,CREATED_DATE,LAST_UPDATED_DATE,SDP_USER_ID,SDP_ORG_ID,UPDATE_CONTROL_ID)
                                values('" + whid + @"',:WAREHOUSE_ORG_NAME,:WAREHOUSE_ORG_DESC,'" + userid + @"',:CREATOR,:ENABLED,:MODIFIER,:WAREHOUSE_ORG_CODE,systimestamp(6),systimestamp(6),'8888','2',sys_guid())");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicwh, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    sql.Clear();
                    IDictionary<string, string> dicorg = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,CREATOR,MODIFIER,WAREHOUSE_ORG_CODE,ENABLED");
                    // The org info row gets type '5', ADMIN_ID set to the new user, and LINK_ID
                    // pointing back to the warehouse id.
                    sql.Append(@"insert into t_mdm_org_info(org_id,org_code,org_name,org_type,creator,modifier,IS_ENABLE,ADMIN_ID,LINK_ID)
                                values('" + whid + @"',:WAREHOUSE_ORG_CODE,:WAREHOUSE_ORG_NAME,'5',:CREATOR,:MODIFIER,:ENABLED,'" + userid + "','" + whid + @"')");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicorg, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    sql.Clear();
                    dicorg.Clear();
                    dicorg = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,WAREHOUSE_ORG_CODE,MODIFIER,CREATOR");
                    // A parent of '-1' places the new organization at the top level.
                    sql.Append(@"insert into t_eap_sys_organization(org_id,parent_org_id,org_code,org_name,created_by,last_updated_by,COMPANYID)
                                    values('" + whid + @"','-1',:WAREHOUSE_ORG_CODE,:WAREHOUSE_ORG_NAME,:CREATOR,:MODIFIER,'" + whid + "')");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicorg, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    sql.Clear();
                    dicorg.Clear();
                    dicorg = ObjectExtentions.DicFilterToNew(dic, "WAREHOUSE_ORG_NAME,WAREHOUSE_ORG_CODE");
                    // Both the relation id and the org id are whid, and '1' is written as the
                    // parent relation id.
                    sql.Append(@"insert into t_eap_sys_organization_real(org_realation_id,org_id,parent_org_realation_id,org_name,org_code,enabled,created_time)
                                    values('" + whid + @"','" + whid + @"','1',:WAREHOUSE_ORG_NAME,:WAREHOUSE_ORG_CODE,'1',SYSTIMESTAMP(3))");
                    result = DBVairable.UpdateDataByVairableWithTrans(sql.ToString(), dicorg, dic[StaticConstant.UNIQUE_FLAG].ToString(), dbtrans);
                    #region 建立仓库图片库(卡通图片）与员工的对应关系
                    // This query runs in the same transaction and receives the caller's dictionary
                    // as its parameters.
                    SqlQueryParser sqlParser = new SqlQueryParser();
                    // Every row of T_PA_DB_OEM_WAREHOUSE gets one relation row for the new
                    // employee; an empty table adds none.
                    sqlParser.Sql("SELECT * FROM T_PA_DB_OEM_WAREHOUSE");
                    DataTable dtTemp = sqlParser.Query(dic, dbtrans);
                    int iRow = 0;
                    // For example, if T_PA_DB_OEM_WAREHOUSE has three rows, three relation rows
                    // are inserted, each with its own GUID, and iRow ends at 3.
                    foreach (DataRow dr in dtTemp.Rows)
                    {
                        // This writes into the caller's dictionary, so after return CREATOR,
                        // MODIFIER and EMP_ID hold the new values. USER_ID must be present.
                        dic["EMP_WAREHOUSE_ID"] = StringHelper.GetGUID();
                        // Each pass overwrites the same dictionary keys, so the insert binds the
                        // values of the current row.
                        dic["WAREHOUSE_ID"] = dr["WAREHOUSE_ID"].ToString();
                        dic["CREATOR"] = dic["USER_ID"];
                        dic["MODIFIER"] = dic["USER_ID"];
                        dic["EMP_ID"] = emp_id;
                        string sqlEmpWhRel = string.Format(@"INSERT INTO T_MDM_EMP_WAREHOUSE_REL  
                                                            (
                                                            EMP_WAREHOUSE_ID , EMP_ID ,WAREHOUSE_ID ,CREATOR, 
                                                            MODIFIER
                                                            )
                                                                VALUES
                                                            (
                                                            @EMP_WAREHOUSE_ID ,  @EMP_ID , @WAREHOUSE_ID , @CREATOR,@MODIFIER
                                                            )
                                          ");
                        // iRow is not added to the returned result.
                        iRow += SqlQueryParser.Update(sqlEmpWhRel, dic, dbtrans, new string[] { "EMP_WAREHOUSE_ID", "EMP_ID", "WAREHOUSE_ID", "CREATOR", "MODIFIER" });
                    }
                    #endregion
                }
                // Commit happens only after every statement has succeeded. Any exception rolls
                // back and is rethrown keeping only its message.
                dbtrans.Commit();
            }
            catch (System.Exception e)
            {
                // Rolling back covers both branches, so no partial set of user, role, warehouse or
                // organization rows is left behind.
                dbtrans.Rollback();
                throw new DataAccessException(e.Message);
            }
            // This value is the affected-row count of the last statement the chosen branch ran, as
            // returned by the data helper.
            return result;
        }
    }
}
