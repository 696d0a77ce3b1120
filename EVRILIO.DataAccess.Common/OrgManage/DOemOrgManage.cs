/*
 * Reads and writes organisation data in Oracle tables: OEM manufacturers, each OEM's manager
 * employee and login account, their brand assignments, dealer sort order, and an organisation
 * tree. The tree keeps one T_MDM_ORG_RELATION_REAL row per node and one T_MDM_ORG_RELATION row per
 * node-and-ancestor pair. It also keeps a detail row in a zone, big area, small area or department
 * table, chosen by ORG_BELONG_TYPE. SaveRelationReal writes all three, calling SaveRelation to
 * climb the ancestors. Input arrives in dictionaries keyed by column-like names, and most
 * statements pass the dictionary's UNIQUE_FLAG entry on to DBVairable. Write methods either join
 * the caller's DbTransaction, leaving commit to the caller, or open one from Gateway.Default and
 * commit or roll back themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.CacheData;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// The class holds no fields. Each method builds its own SQL and parameter dictionary per call,
    /// so calls on one instance share nothing except the database and any transaction the caller
    /// passes in.
    /// </summary>
    public class DOemOrgManage
    {
        /// <summary>
        /// 查询OEM厂商列表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryOemList(IDictionary<string, object> dic)
        {
            // Joins each type '1' org to its dealer row through LINK_ID = DLR_ID. It then
            // left-joins the enabled admin account (by ADMIN_ID) and that account's role, so an
            // OEM without an admin still appears, with null account columns. DECODE maps IS_ENABLE
            // '1' and '0' to display text; any other value gives null.
            StringBuilder sbsql = new StringBuilder();
            #region sql
            sbsql.Append(@"SELECT T.ORG_ID,
                               T.ORG_CODE,
                               T.ORG_NAME,
                               T.IS_ENABLE,
                               T.ADMIN_ID,C.EMP_ID,
                               C.LOGIN_NAME as MANAGER_ACCOUNT,
                               C.PASSWORD as MANAGER_PASSWORD,
                               U.ROLE_ID as MANAGE_ROLE,DECODE(T.IS_ENABLE, '1', '是', '0', '否') AS ENABLE_STATUS
                          FROM T_MDM_ORG_DLR D, T_MDM_ORG_INFO T
                          LEFT JOIN T_MDM_ORG_ACCOUNT C
                            ON T.ADMIN_ID = C.LOGIN_ID
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_EAP_SYS_ROLE_USER U 
                          ON C.LOGIN_ID=U.USER_ID
                            LEFT JOIN T_MDM_ORG_RELATION_REAL R ON R.ORG_TREE_ID=T.ORG_ID
                         WHERE T.LINK_ID = D.DLR_ID
                           AND T.ORG_TYPE = '1' ");
            #endregion
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            // LIKE is bound with the value exactly as given, and no wildcard is added here. "AB"
            // matches only the code AB, while "AB%" also matches AB01. An empty string counts as a
            // missing key and adds no filter.
            if (dic.ContainsKey("Q_ORG_CODE") && dic["Q_ORG_CODE"].ToString() != "")
            {
                sbsql.Append(" AND T.ORG_CODE like @Q_ORG_CODE ");
                DBPara.Add("Q_ORG_CODE", dic["Q_ORG_CODE"].ToString());
            }
            if (dic.ContainsKey("Q_ORG_NAME") && dic["Q_ORG_NAME"].ToString() != "")
            {
                sbsql.Append(" AND T.ORG_NAME like @Q_ORG_NAME ");
                DBPara.Add("Q_ORG_NAME", dic["Q_ORG_NAME"].ToString());
            }
            // The company filter reads R, the relation_real row whose ORG_TREE_ID equals the org
            // id. Once this filter is added, orgs without such a row drop out, because their
            // R.COMPANYID is null.
            if (dic.ContainsKey("COMPANY_ID") && dic["COMPANY_ID"].ToString() != "")
            {
                sbsql.Append(" AND R.COMPANYID =@COMPANY_ID ");
                DBPara.Add("COMPANY_ID", dic["COMPANY_ID"].ToString());
            }
            // dic must contain the UNIQUE_FLAG entry; it is read here, after the SQL is built, and
            // passed to DBVairable with the filters collected above.
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;

        }
        /// <summary>
        /// 查询OEM厂商列表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryOemListDetail(IDictionary<string, object> dic)
        {
            // No filter from dic is applied; dic supplies only the UNIQUE_FLAG. The query returns
            // every enabled brand relation row that belongs to a type '1' org with an admin
            // assigned. EXISTS keeps one output row per brand row, however many org rows match.
            StringBuilder sbsql = new StringBuilder();
            #region sql
            sbsql.Append(@"SELECT T.RELATION_ID, T.ORG_ID, T.RELATION_TYPE, T.CAR_BRAND_CODE, T.REMARK
                              FROM T_MDM_ORG_BRAND_R T
                             WHERE T.IS_ENABLE = '1'
                               AND EXISTS (SELECT 1
                                      FROM T_MDM_ORG_INFO O
                                     WHERE O.ORG_ID = T.ORG_ID
                                       AND O.ORG_TYPE = '1'
                                       AND O.ADMIN_ID IS NOT NULL) ");
            #endregion
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }
        /// <summary>
        /// 检查OEM厂商code是否重复
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckOrgCode(IDictionary<string, object> dic)
        {
            // Returns how many orgs already use the code, compared case-insensitively by
            // upper-casing both the column and the bound value; 0 means the code is free. When
            // U_ORG_ID is set, that org is excluded, so an org being edited doesn't clash with its
            // own code. Example: editing X with "ab", where only X holds "AB", returns 0.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_INFO T WHERE 1=1 ");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            if (dic.ContainsKey("U_ORG_ID") && dic["U_ORG_ID"].ToString() != string.Empty)
            {
                sbsql.Append(" and upper(t.ORG_CODE)=@U_ORG_CODE and upper(t.org_id) != @U_ORG_ID ");
                DBPara.Add("U_ORG_ID", dic["U_ORG_ID"].ToString().ToUpper());
            }
            else
            {
                sbsql.Append(" and upper(t.ORG_CODE)=@U_ORG_CODE ");
            }           
            // U_ORG_CODE is required in both branches. ToUpper here pairs with upper() in the SQL;
            // without it, a lower-case input could never match.
            DBPara.Add("U_ORG_CODE", dic["U_ORG_CODE"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara,dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            // COUNT without GROUP BY yields exactly one row, so NUM is read from row 0 and the
            // fallback 0 applies only if no row comes back.
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            return checkinfo;
        }
        /// <summary>
        /// 检查管理员账号是否重复
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckAccountCode(IDictionary<string, object> dic)
        {
            // Same pattern as the org code check, applied to login names. It counts accounts whose
            // upper-cased LOGIN_NAME equals the upper-cased MANAGER_ACCOUNT. When EMP_ID is given,
            // that employee's account is excluded, so an existing manager can keep the same login
            // name on save.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_ACCOUNT T WHERE 1=1 ");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            if (dic.ContainsKey("EMP_ID") && dic["EMP_ID"].ToString() != string.Empty)
            {
                sbsql.Append(" and upper(t.LOGIN_NAME)=@MANAGER_ACCOUNT and upper(t.EMP_ID) != @EMP_ID ");
                DBPara.Add("EMP_ID", dic["EMP_ID"].ToString().ToUpper());
            }
            else
            {
                sbsql.Append(" and upper(t.LOGIN_NAME)=@MANAGER_ACCOUNT ");
            }
            DBPara.Add("MANAGER_ACCOUNT", dic["MANAGER_ACCOUNT"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            return checkinfo;
        }
        /// <summary>
        /// 更新OEM组织信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateOemOrgInfo(IDictionary<string, object> dic, DbTransaction tran)
        {
            // Writes the org and its paired dealer row inside the caller's transaction and never
            // commits or rolls back itself. If any statement touches zero rows, it throws
            // ConcurrencyException, which the caller must handle by rolling back. Both rows share
            // one id, ORG_ID in T_MDM_ORG_INFO equal to DLR_ID in T_MDM_ORG_DLR, which is the link
            // QueryOemList joins on.
            int updateline = 0;
            StringBuilder sbsql = new StringBuilder();
            // A non-empty U_ORG_ID means the org exists and is updated; an empty one means a new
            // org is inserted.
            if (dic.ContainsKey("U_ORG_ID") && dic["U_ORG_ID"].ToString() != "")
            {
                IDictionary<string, string> DBPara = dic.DicFilterToNew("U_ORG_ID,U_ORG_CODE,U_ORG_NAME,USER_ID,IS_ENABLE,ADMIN_ID");
                sbsql.Append(@"UPDATE T_MDM_ORG_INFO T
                               SET T.ORG_CODE          = @U_ORG_CODE,
                                   T.ORG_NAME          = @U_ORG_NAME,
                                   T.IS_ENABLE         = @IS_ENABLE,
                                   T.ADMIN_ID          = @ADMIN_ID,
                                   T.MODIFIER          = @USER_ID,
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.ORG_ID = @U_ORG_ID ");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
                // The dealer parameter list names the same keys without ADMIN_ID, since the dealer
                // SQL has no admin column.
                IDictionary<string, string> DBPara2 = dic.DicFilterToNew("U_ORG_ID,U_ORG_CODE,U_ORG_NAME,USER_ID,IS_ENABLE");
                sbsql.Clear();
                // COMP_TYPE is forced to 'P' on every save, so an update also overwrites any other
                // value held in that column.
                sbsql.Append(@"UPDATE T_MDM_ORG_DLR T
                               SET T.DLR_CODE          = @U_ORG_CODE,
                                   T.DLR_SHORT_NAME    = @U_ORG_NAME,
                                   T.COMP_TYPE         = 'P',
                                   T.IS_ENABLE         = @IS_ENABLE,
                                   T.MODIFIER          = @USER_ID,
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.DLR_ID = @U_ORG_ID ");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara2, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // A new org takes its code as its id. The assignment writes into the caller's dic,
                // so after this call U_ORG_ID holds the code and later steps reading dic see the
                // same id. Example: U_ORG_CODE "A01" makes ORG_ID, LINK_ID and DLR_ID all "A01".
                dic["U_ORG_ID"] = dic["U_ORG_CODE"];
                IDictionary<string, string> DBPara = dic.DicFilterToNew("U_ORG_ID,U_ORG_CODE,U_ORG_NAME,USER_ID,IS_ENABLE,ADMIN_ID");
                // ORG_TYPE '1' is the value QueryOemList and QueryOemListDetail filter on. LINK_ID
                // set to the org's own id is what ties it to the dealer row inserted next.
                sbsql.Append(@"INSERT INTO T_MDM_ORG_INFO
                                   (ORG_ID,
                                    ORG_CODE,
                                    ORG_NAME,ORG_TYPE,
                                    IS_ENABLE,
                                    CREATOR,
                                    MODIFIER,
                                    LINK_ID,ADMIN_ID)
                                 VALUES
                                   (@U_ORG_ID,
                                    @U_ORG_CODE,
                                    @U_ORG_NAME,'1',
                                    @IS_ENABLE,
                                    @USER_ID,
                                    @USER_ID,
                                    @U_ORG_ID,@ADMIN_ID)");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
                IDictionary<string, string> DBPara2 = dic.DicFilterToNew("U_ORG_ID,U_ORG_CODE,U_ORG_NAME,USER_ID,IS_ENABLE");
                sbsql.Clear();
                // The dealer row gets the same id, code and name as the org row, which keeps the
                // LINK_ID = DLR_ID join in QueryOemList matching.
                sbsql.Append(@"INSERT INTO T_MDM_ORG_DLR
                              (DLR_ID, DLR_CODE, DLR_SHORT_NAME, COMP_TYPE, CREATOR, MODIFIER, IS_ENABLE)
                            VALUES
                              (@U_ORG_ID, @U_ORG_CODE, @U_ORG_NAME, 'P', @USER_ID, @USER_ID, @IS_ENABLE)");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara2, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }
        /// <summary>
        /// 更新OEM管理员信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateOemManagerInfo(IDictionary<string, object> dic, DbTransaction tran)
        {
            // Upserts the manager in two steps, employee first and account second, inside the
            // caller's transaction and without committing. Order matters: step one generates a new
            // EMP_ID and stores it back into dic so the account row in step two can reference it.
            // Each step inserts when its id is empty and updates otherwise; any statement
            // affecting zero rows throws ConcurrencyException.
            int updateline = 0;
            StringBuilder sbsql = new StringBuilder();
            // For a new manager, EMP_ID must be present in dic as an empty string, not missing.
            // The same applies to ADMIN_ID and U_ORG_ID below, which are read with the indexer
            // directly.
            if (dic["EMP_ID"].ToString() == "")
            {
                dic["EMP_ID"] = StringHelper.GetGUID();
                IDictionary<string, string> DBPara = dic.DicFilterToNew("EMP_ID,U_ORG_CODE,U_ORG_ID,USER_ID,MANAGER_ACCOUNT,MANAGE_ROLE");
                // EMP_NAME is a fixed label and is not taken from input.
                DBPara["EMP_NAME"] = "厂商管理员";
                // Falls back to the org code as the org id, matching how UpdateOemOrgInfo assigns
                // ids to new orgs. Only the parameter copy changes here, not dic.
                if (dic["U_ORG_ID"].ToString() == "")
                    DBPara["U_ORG_ID"] = dic["U_ORG_CODE"].ToString();
                sbsql = new StringBuilder();
                // The manager's login name is stored in EMP_CODE and the chosen role in
                // STATION_ID.
                sbsql.Append(@"INSERT INTO T_MDM_ORG_EMPLOYEE(EMP_ID,DLR_CODE,EMP_CODE,EMP_NAME,CREATOR,MODIFIER,DLR_ID,STATION_ID)
                            VALUES(@EMP_ID,@U_ORG_CODE,@MANAGER_ACCOUNT,@EMP_NAME,@USER_ID,@USER_ID,@U_ORG_ID,@MANAGE_ROLE)");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // The update branch binds the same keys as the insert, and it also rewrites code,
                // name, org and role on every save.
                IDictionary<string, string> DBPara = dic.DicFilterToNew("EMP_ID,U_ORG_CODE,U_ORG_ID,USER_ID,MANAGER_ACCOUNT,MANAGE_ROLE");
                DBPara["EMP_NAME"] = "厂商管理员";
                if (dic["U_ORG_ID"].ToString() == "")
                    DBPara["U_ORG_ID"] = dic["U_ORG_CODE"].ToString();
                sbsql = new StringBuilder();
                sbsql.Append(@"UPDATE T_MDM_ORG_EMPLOYEE T
                                   SET T.DLR_CODE        = @U_ORG_CODE,
                                       T.EMP_CODE          = @MANAGER_ACCOUNT,
                                       T.EMP_NAME          = @EMP_NAME,
                                       T.DLR_ID          = @U_ORG_ID,
                                       T.MODIFIER          = @USER_ID,
                                       T.STATION_ID        = @MANAGE_ROLE,
                                       T.LAST_UPDATED_DATE = systimestamp
                                 WHERE T.EMP_ID = @EMP_ID");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            if (dic["ADMIN_ID"].ToString() == "")
            {
                // The new ADMIN_ID is written back into dic. That lets the caller store it in
                // T_MDM_ORG_INFO.ADMIN_ID, which QueryOemList joins against LOGIN_ID.
                dic["ADMIN_ID"] = StringHelper.GetGUID();               
                IDictionary<string, string> DBPara = dic.DicFilterToNew("ADMIN_ID,MANAGER_ACCOUNT,MANAGER_PASSWORD,EMP_ID,USER_ID");
                sbsql = new StringBuilder();
                // END_TIME adds 365*5 = 1825 to the current timestamp, which Oracle counts as
                // days. USER_LEVEL and USER_TYPE are fixed at '2' here, and the update branch
                // resets them to the same values.
                sbsql.Append(@"INSERT INTO T_MDM_ORG_ACCOUNT(LOGIN_ID,LOGIN_NAME,PASSWORD,CREATOR,MODIFIER,EMP_ID,START_TIME,END_TIME,USER_LEVEL,USER_TYPE)
                                VALUES(@ADMIN_ID,@MANAGER_ACCOUNT,@MANAGER_PASSWORD,@USER_ID,@USER_ID,@EMP_ID,systimestamp,systimestamp+365*5,'2','2')");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                IDictionary<string, string> DBPara = dic.DicFilterToNew("ADMIN_ID,MANAGER_ACCOUNT,MANAGER_PASSWORD,USER_ID,EMP_ID"); 
                sbsql = new StringBuilder();
                // The update is keyed on LOGIN_ID = ADMIN_ID. It also points the account at the
                // current EMP_ID, which keeps the account linked to the employee handled in the
                // first step.
                sbsql.Append(@"UPDATE T_MDM_ORG_ACCOUNT T
                                   SET T.LOGIN_NAME        = @MANAGER_ACCOUNT,
                                       T.PASSWORD          = @MANAGER_PASSWORD,
                                       T.MODIFIER          = @USER_ID,
                                       T.EMP_ID            = @EMP_ID,
                                       T.USER_LEVEL='2',
                                       T.USER_TYPE='2',
                                       T.LAST_UPDATED_DATE = systimestamp
                                 WHERE T.LOGIN_ID = @ADMIN_ID");
                updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (updateline == 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }
        /// <summary>
        /// 更新OEM车型管理信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateOemBrandInfo(IDictionary<string, object> dic, DbTransaction tran)
        {
            // Replaces the org's whole brand list. When OEM_BRAND is present, every
            // T_MDM_ORG_BRAND_R row for U_ORG_ID is deleted, then one row is inserted per code in
            // the list. An empty list therefore clears all brands, and a missing key leaves them
            // untouched. Runs in the caller's transaction.
            int updateline = 0;
            if (dic.ContainsKey("OEM_BRAND"))
            {
                StringBuilder sbsql = new StringBuilder();
                //先删除cardmp自身的权限设置
                sbsql.Append("DELETE T_MDM_ORG_BRAND_R T WHERE T.ORG_ID=@U_ORG_ID");                               
                
                IDictionary<string, string> DBPara = dic.DicFilterToNew("U_ORG_ID");           
                 // The delete count is not checked, because an org with no brands yet legitimately
                 // deletes zero rows.
                 updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                // The value must be a List<string>; any other runtime type makes this cast throw
                // InvalidCastException.
                IList<string> listBrand = (List<string>)dic["OEM_BRAND"];
                for (int i = 0; i < listBrand.Count; i++)
                {              
                    IDictionary<string, string> addBrand = new Dictionary<string,string>();
                    addBrand["ORG_ID"] = dic["U_ORG_ID"].ToString();
                    // Every brand row written here gets RELATION_TYPE '0' and a SYS_GUID id from
                    // the database.
                    addBrand["RELATION_TYPE"] = "0";
                    addBrand["CAR_BRAND_CODE"] = listBrand[i];
                    addBrand["USER_ID"] = dic["USER_ID"].ToString();
                    sbsql = new StringBuilder();

                    sbsql.Append(@"INSERT INTO T_MDM_ORG_BRAND_R
                    (RELATION_ID,ORG_ID,RELATION_TYPE,CAR_BRAND_CODE,CREATOR,MODIFIER)
                      VALUES
                    (SYS_GUID(),@ORG_ID,@RELATION_TYPE,@CAR_BRAND_CODE,@USER_ID,@USER_ID)");
                    updateline = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), addBrand, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    if (updateline == 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
            }
}
        /// <summary>
        /// 查询已管理车型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryManagedBrandInfo(IDictionary<string, object> dicParam)
        {
            // Lists the distinct brand codes on enabled brand relation rows. The fragment
            // registered under the ORG_ID key compares T.ORG_ID with <> against the given org id,
            // so the result reflects brands held by orgs other than that one.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT DISTINCT T.CAR_BRAND_CODE
                          FROM T_MDM_ORG_BRAND_R T
                        ");
            parser.Sql("ORG_ID", @" WHERE T.ORG_ID <> @ORG_ID", DbDataType.NotParameter);
            parser.Sql(@"   AND T.IS_ENABLE = '1'
                        ");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询二网排序
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDealerOrder(IDictionary<string, object> dic)
        {
            // Lists belong-type '1' nodes, excluding dealer org types '2' and '9', with their
            // province, city and sort position for the module in TREE_TYPE. The sort table is
            // left-joined on module code, so nodes never sorted for that module get a null
            // ORDER_NO. Oracle's ascending order places those after the numbered rows.
            StringBuilder sbsql = new StringBuilder();
            
            sbsql.Append(@"select t.org_name,t.org_code,t2.order_no ,t.link_id as dlr_id,t4.province_name,t5.city_name from t_mdm_org_relation_real t 
                            left join T_MDM_ORG_DLR t3 on t3.dlr_id=t.link_id
                            left join T_MDM_ORG_PROVINCE t4 on t4.province_id=t3.province_id
                            left join T_MDM_ORG_CITY t5 on t5.city_id=t3.city_id
                            left join t_mdm_org_dlr_sort t2 on t2.dlr_id=t.link_id AND T2.MODULE_CODE = @TREE_TYPE
                            where 1=1 and t.org_belong_type='1' and t3.org_type!='2' and t3.org_type!='9' ");
            
            IDictionary<string, string> para = new Dictionary<string, string>();
            // TREE_TYPE is required. It feeds the join condition rather than the WHERE clause, so
            // it never removes rows, only decides which order number is attached.
            para.Add("TREE_TYPE", dic["TREE_TYPE"].ToString());
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "")
            {
                // Each comma-separated id gets its own numbered parameter. Input "'T1', T2" binds
                // ORG_TREE_ID_0 = T1 and ORG_TREE_ID_1 = T2 and appends "in(
                // @ORG_TREE_ID_0,@ORG_TREE_ID_1 )"; UnquoteItem strips the quotes and spaces.
                string[] treeIds = dic["ORG_TREE_ID"].ToString().Split(',');
                List<string> treeIdNames = new List<string>();
                for (int k = 0; k < treeIds.Length; k++)
                {
                    string name = "ORG_TREE_ID_" + k;
                    para.Add(name, UnquoteItem(treeIds[k]));
                    treeIdNames.Add("@" + name);
                }
                sbsql.Append(" AND t.parent_org_tree_id in( " + string.Join(",", treeIdNames.ToArray()) + " )");
            }
            // Grouping on every selected column collapses identical rows the joins can produce,
            // such as the same dealer listed under two of the requested parents.
            sbsql.Append(" group by t.org_name,t.org_code,t2.order_no ,t.link_id,t4.province_name,t5.city_name order by t2.order_no ");
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }
        /// <summary>
        /// 保存二网排序
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveDealerOrder(IDictionary<string, object> dic)
        {
            // Rewrites the sort order for one BELONG_ID and module in its own transaction. It
            // deletes the old rows, inserts one row per DATATABLE row, and for module '1'
            // recomputes T_MDM_ORG_DLR.ORDER_NO. Any failure rolls the whole set back and is
            // rethrown as DataAccessException carrying only the message. The return value is the
            // count of the last statement run, not a total.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
                // The delete runs before the inserts so the new list fully replaces the old one. A
                // null or empty DATATABLE therefore leaves the group with no sort rows.
                sbsql.Append("delete from t_mdm_org_dlr_sort t where t.MODULE_CODE=:TREE_TYPE and t.belong_id=:BELONG_ID");
                IDictionary<string, string> dicParam = dic.DicFilterToNew("BELONG_ID,TREE_TYPE");
                i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(),trans);
              
                // The DATATABLE key must be present, though its value may be null. Each of its
                // rows must have DLR_ID and ORDER_NO columns.
                DataTable dt = (DataTable)dic["DATATABLE"];
                if (dt != null)
                {
                    for (int m = 0; m < dt.Rows.Count; m++)
                    {
                        // dicData is the same object as dic, not a copy, so each row overwrites
                        // DLR_ID and ORDER_NO in the caller's dictionary; after the loop, dic
                        // holds the last row's values. BELONG_ID, TREE_TYPE, CREATOR and the other
                        // insert fields come from dic unchanged for every row.
                        IDictionary<string, object> dicData = dic;
                        dicData["DLR_ID"] = dt.Rows[m]["DLR_ID"].ToString();
                        dicData["ORDER_NO"] = dt.Rows[m]["ORDER_NO"].ToString();
                        i = SaveDealerOrderData(dicData, trans);
                    }
                }
                // Only module '1' derives a global dealer order. The inner query sorts module-'1'
                // sort rows under small-area nodes of tree type '1' by zone, big area, small area,
                // then the row's own order, and ROWNUM numbers them 1..N. Example: a dealer
                // ordered 1 in a zone with order 2 ranks after every dealer in the zone with order
                // 1.
                if (dic["TREE_TYPE"].ToString() == "1")
                {
                    IDictionary<string, string> para = new Dictionary<string, string>();
                    sbsql = new StringBuilder();
                    // Only dealers found in the area/sort join in the WHERE IN list are updated;
                    // every other dealer keeps its current ORDER_NO.
                    sbsql.Append(@"update t_mdm_org_dlr t
                                       set t.order_no =
                                           (select xuhao
                                              from (select x.dlr_id, rownum as xuhao
                                                      from (select z.order_no as r1,
                                                                   b.order_no as r2,
                                                                   a.order_no r3,
                                                                   s.dlr_id
                                                              from t_mdm_org_small_area    a,
                                                                   t_mdm_org_relation_real r,
                                                                   t_mdm_org_big_area      b,
                                                                   t_mdm_org_zone          z,
                                                                   t_mdm_org_dlr_sort      s
                                                             where r.tree_type = '1'
                                                               and a.small_area_id = r.link_id
                                                               and a.big_area_id = b.big_area_id
                                                               and b.area_id = z.area_id
                                                               and s.belong_id = r.org_tree_id
                                                               and s.MODULE_CODE='1'
                                                             order by z.order_no asc,
                                                                      b.order_no asc,
                                                                      a.order_no asc,
                                                                      s.order_no asc) x) y
                                             where y.dlr_id = t.dlr_id)
                                     where t.dlr_id in
                                           (select s.dlr_id
                                                              from t_mdm_org_small_area    a,
                                                                   t_mdm_org_relation_real r,
                                                                   t_mdm_org_big_area      b,
                                                                   t_mdm_org_zone          z,
                                                                   t_mdm_org_dlr_sort      s
                                                             where r.tree_type = '1'
                                                               and a.small_area_id = r.link_id
                                                               and a.big_area_id = b.big_area_id
                                                               and b.area_id = z.area_id
                                                               and s.belong_id = r.org_tree_id)");
                    i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                }
                trans.Commit();

            }
            catch (Exception ex)
            {
                trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }

        /// <summary>
        /// Inserts a single sort row in the caller's transaction without committing. The id comes
        /// from SYS_GUID and the created date from SYSTIMESTAMP. Only the eight listed keys are
        /// bound from dic, and TREE_TYPE becomes MODULE_CODE.
        /// </summary>
        public int SaveDealerOrderData(IDictionary<string, object> dic, DbTransaction trans)
        {
            int i = 0;
            StringBuilder sbsql = new StringBuilder();  
            
            IDictionary<string, string> para = dic.DicFilterToNew("BELONG_ID,DLR_ID,ORDER_NO,REMARK,CREATOR,MODIFIER,IS_ENABLE,TREE_TYPE");
            sbsql.Append(@"insert into t_mdm_org_dlr_sort(dlr_sort_id,module_code,belong_id,dlr_id,order_no,remark,creator,created_date,modifier,is_enable)
                                values(sys_guid(),:TREE_TYPE,:BELONG_ID,:DLR_ID,:ORDER_NO,:REMARK,:CREATOR,systimestamp,:MODIFIER,:IS_ENABLE)");
            i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), para, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
           
            return i;
        }        
        /// <summary>
        /// 获取cardmp车型列表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBrandCodeInOrgTree(IDictionary<string, string> dicParam)
        {
            // Returns each distinct LINK_ID among belong-type '7' nodes; GROUP BY on the single
            // column acts as DISTINCT. dicParam supplies only the UNIQUE_FLAG.
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append(" SELECT  t.link_id   FROM T_MDM_ORG_RELATION_REAL T WHERE T.Org_Belong_Type='7' group by t.link_id ");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }
        /// <summary>
        /// 获取部门信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDeptInfo(IDictionary<string, string> dicParam)
        {
            // SaveRelation stores one T_MDM_ORG_RELATION row per ancestor of a node. Matching
            // parent_org_tree_id therefore returns type '8' nodes at any depth under ORG_TREE_ID,
            // not only direct children. The org_tree_id branch adds the given node itself when it
            // has a type '8' relation row. Only enabled nodes are returned, with LINK_ID exposed
            // as deptid.
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append(" select t1.link_id as deptid,t1.org_name as deptname,t1.org_tree_id from t_mdm_org_relation_real t1 ");
            sbsql.Append(" where t1.is_enable='1' and t1.org_tree_id in (select t.org_tree_id from t_mdm_org_relation t where t.org_belong_type='8'  ");
            sbsql.Append(" and (t.parent_org_tree_id=@ORG_TREE_ID or t.org_tree_id=@ORG_TREE_ID)  ) ");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("ORG_TREE_ID", dicParam["ORG_TREE_ID"].ToString());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        /// <summary>
        /// 检查组织机构CODE是否重复,cardmp信息管理-组织机构
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckRealOrgCode(IDictionary<string, object> dic)
        {
            // Counts relation_real rows with exactly this code; the match is case-sensitive,
            // unlike the upper() checks above. Each optional key narrows the scope: ORG_TREE_ID
            // excludes the node being edited, RELATION_PK_ID limits to one company, and TREE_TYPE
            // and ORG_BELONG_TYPE limit to one tree and node type. Blank or whitespace-only values
            // count as absent.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            sbsql.Append("SELECT COUNT(*) as NUM FROM T_MDM_ORG_RELATION_REAL T WHERE T.ORG_CODE=@ORG_CODE  ");
            DBPara.Add("ORG_CODE", dic["ORG_CODE"].ToString());
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString().Trim().Length>0)
            {
                sbsql.Append(" AND T.ORG_TREE_ID <> @ORG_TREE_ID ");
                DBPara.Add("ORG_TREE_ID", dic["ORG_TREE_ID"].ToString());
            }
            if (dic.ContainsKey("RELATION_PK_ID") && dic["RELATION_PK_ID"].ToString().Trim().Length > 0)
            {
                sbsql.Append(" AND T.COMPANYID = @RELATION_PK_ID ");
                DBPara.Add("RELATION_PK_ID", dic["RELATION_PK_ID"].ToString());
            }
            if (dic.ContainsKey("TREE_TYPE") && dic["TREE_TYPE"].ToString().Trim().Length > 0)
            {
                sbsql.Append(" AND T.TREE_TYPE = @TREE_TYPE ");
                DBPara.Add("TREE_TYPE", dic["TREE_TYPE"].ToString());
            }
            if (dic.ContainsKey("ORG_BELONG_TYPE") && dic["ORG_BELONG_TYPE"].ToString().Trim().Length > 0)
            {
                sbsql.Append(" AND T.ORG_BELONG_TYPE = @ORG_BELONG_TYPE ");
                DBPara.Add("ORG_BELONG_TYPE", dic["ORG_BELONG_TYPE"].ToString());
            }
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            return checkinfo;
        }
        /// <summary>
        /// 检查组织机构Name是否重复,cardmp信息管理-组织机构
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckOrgRealName(IDictionary<string, object> dic)
        {
            // Counts nodes with exactly this name across every tree and company, excluding
            // ORG_TREE_ID when given. Unlike the code check, it has no company or type scoping.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            sbsql.Append("SELECT COUNT(*) as NUM FROM T_MDM_ORG_RELATION_REAL T WHERE T.ORG_NAME=@ORG_NAME ");
            DBPara.Add("ORG_NAME", dic["ORG_NAME"].ToString());
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString().Trim().Length > 0)
            {
                sbsql.Append(" AND T.ORG_TREE_ID <> @ORG_TREE_ID ");
                DBPara.Add("ORG_TREE_ID", dic["ORG_TREE_ID"].ToString());
            }
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            return checkinfo;
        }
                
        /// <summary>
        /// 保存CARDMP关联表,LINK_ID TEXT格式
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveRelationRealByDlr(IDictionary<string, object> dic)
        {
            // Adds several nodes under one parent in one transaction, from three comma-separated
            // lists (LINK_ID, ORG_NAME, ORG_CODE) matched by position. Item j of each list
            // describes one node, so a shorter name or code list throws on the index and rolls
            // everything back. Items with a blank link id are skipped, as are codes already
            // present in the same scope.
            int i = 0;
            //全局父级ID
            string parent_orgtreeid = dic["PARENT_ORG_TREE_ID"].ToString();
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            { 
            // All three lists are split before the loop, so overwriting LINK_ID, ORG_NAME and
            // ORG_CODE in dic below doesn't change later items. Example: LINK_ID "d1,d2", ORG_NAME
            // "N1,N2" and ORG_CODE "C1,C2" yield nodes (d1,N1,C1) and (d2,N2,C2).
            string[] arryLinkStr = dic["LINK_ID"].ToString().Split(',');
            string[] arryNameStr = dic["ORG_NAME"].ToString().Split(',');
            string[] arryCodeStr = dic["ORG_CODE"].ToString().Split(',');
            if (arryLinkStr.Length > 0)
            {
                for (int j = 0; j < arryLinkStr.Length; j++)
                {
                    // An empty LINK_ID splits into a single blank item, which this trim test
                    // skips, so nothing is inserted.
                    if (arryLinkStr[j].Trim().Length > 0)
                    {
                        // The duplicate check gets a fresh dictionary holding this item's code
                        // plus whichever scoping keys dic holds non-blank at this point.
                        IDictionary<string, object> dicproid = new Dictionary<string, object>();
                        dicproid["ORG_CODE"] = arryCodeStr[j];
                        if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString().Trim().Length > 0)
                        {
                            dicproid["ORG_TREE_ID"] = dic["ORG_TREE_ID"];
                        }
                        if (dic.ContainsKey("RELATION_PK_ID") && dic["RELATION_PK_ID"].ToString().Trim().Length > 0)
                        {
                            dicproid["RELATION_PK_ID"] = dic["RELATION_PK_ID"];
                        }
                        if (dic.ContainsKey("TREE_TYPE") && dic["TREE_TYPE"].ToString().Trim().Length > 0)
                        {
                            dicproid["TREE_TYPE"] = dic["TREE_TYPE"];
                        }
                        if (dic.ContainsKey("ORG_BELONG_TYPE") && dic["ORG_BELONG_TYPE"].ToString().Trim().Length > 0)
                        {
                            dicproid["ORG_BELONG_TYPE"] = dic["ORG_BELONG_TYPE"];
                        }
                        dicproid[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                        // A result of 0 means no node in scope uses the code yet, so only then is
                        // the node inserted.
                        if (CheckRealOrgCode(dicproid) == 0)
                        {
                            dic["LINK_ID"] = arryLinkStr[j];
                            dic["ORG_NAME"] = arryNameStr[j];
                            dic["ORG_CODE"] = arryCodeStr[j];
                            dic["PARENT_ORG_TREE_ID"] = parent_orgtreeid;
                            // i keeps only the row count of the last node inserted.
                            i = SaveRelationReal(dic, trans);
                        }
                    }
                }
            }
            trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }
        /// <summary>
        /// 保存CARDMP关联表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveRelationReal(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Creates one tree node and everything tied to it: the relation_real row, a detail row
            // chosen by ORG_BELONG_TYPE, one relation row per ancestor, and an UpdateSysOrgInfo
            // call. It joins a passed transaction, committing or rolling back only one it opened
            // itself. Errors surface as DataAccessException with the original message. Required
            // keys include ORG_BELONG_TYPE, RELATION_PK_ID, PARENT_ORG_TREE_ID, CREATOR, MODIFIER
            // and IS_ENABLE.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string treeid = string.Empty;
            string[] keyCodes = new string[] { };
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {
                // A fresh GUID becomes the node's ORG_TREE_ID and, for the types handled below,
                // also the key of its detail row.
                string treeId = System.Guid.NewGuid().ToString();
                treeid = treeId;
                // For belong types 4, 5, 6, 7 and 8, LINK_ID is replaced with the node's own tree
                // id. Types 4, 5, 6 and 8 then get a detail row keyed by that id below, while type
                // 7 gets the id without a detail row. Every other type keeps the caller's LINK_ID.
                if (dic["ORG_BELONG_TYPE"].ToString() == "6" || dic["ORG_BELONG_TYPE"].ToString() == "5" || dic["ORG_BELONG_TYPE"].ToString() == "4" || dic["ORG_BELONG_TYPE"].ToString() == "8" || dic["ORG_BELONG_TYPE"].ToString() == "7")
                {
                    dic["LINK_ID"] = treeId;
                }
                // RELATION_PK_ID "-1" makes the node its own company: COMPANYID is set to its own
                // tree id, the pattern QueryRelationTree's "T.ORG_TREE_ID=companyid" tests pick
                // out.
                if (dic["RELATION_PK_ID"].ToString() == "-1")
                    dic["RELATION_PK_ID"] = treeid;
                IDictionary<string, string> dicParam = dic.DicFilterToNew("PARENT_ORG_TREE_ID,ORG_NAME,ORG_CODE,TREE_TYPE,ORG_BELONG_TYPE,CREATOR,MODIFIER,IS_ENABLE,LINK_ID,RELATION_PK_ID");
                sbsql.Append(@"insert into t_mdm_org_relation_real(org_real_id,org_tree_id,parent_org_tree_id,org_name,org_code,tree_type,org_belong_type,creator,modifier,is_enable,link_id,companyid)
                                values(sys_guid(),'" + treeid + "',:PARENT_ORG_TREE_ID,:ORG_NAME,:ORG_CODE,@TREE_TYPE,:ORG_BELONG_TYPE,:CREATOR,:MODIFIER,:IS_ENABLE,:LINK_ID,:RELATION_PK_ID)");
                i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                // Type '6' gets a T_MDM_ORG_ZONE row keyed by the tree id. Its brand code comes
                // from GetCarBrandCode on the parent, which returns "" when nothing is found.
                if (dic["ORG_BELONG_TYPE"].ToString() == "6")
                {
                    IDictionary<string, object> dicParam1 = new Dictionary<string, object>();
                    dicParam1[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG].ToString();
                    dicParam1["AREA_ID"] = treeId;
                    dicParam1["AREA_CODE"] = dic["ORG_CODE"];
                    dicParam1["AREA_NAME"] = dic["ORG_NAME"];
                    dicParam1["CREATOR"] = dic["CREATOR"];
                    dicParam1["MODIFIER"] = dic["MODIFIER"];
                    dicParam1["ORG_TREE_ID"] = treeid;
                    dicParam1["CAR_BRAND_CODE"] = GetCarBrandCode(dic["PARENT_ORG_TREE_ID"].ToString());
                    dicParam1["IS_ENABLE"] = dic["IS_ENABLE"];
                    // Defaulting ORDER_NO to 0 means SaveArea's max+1 numbering never runs on this
                    // path, since "0" is not empty. Example: with no ORDER_NO in dic, the zone is
                    // stored with ORDER_NO 0.
                    if (dic.ContainsKey("ORDER_NO"))
                        dicParam1["ORDER_NO"] = dic["ORDER_NO"];
                    else
                        dicParam1["ORDER_NO"] = 0;
                    SaveArea(dicParam1, trans);
                }
                // Type '4' gets a T_MDM_ORG_BIG_AREA row. PARENT_LINK_ID must hold the parent
                // node's LINK_ID, which for a zone parent is that zone's AREA_ID, so the big area
                // points to the zone above it.
                if (dic["ORG_BELONG_TYPE"].ToString() == "4")
                {
                    IDictionary<string, object> dicParam3 = new Dictionary<string, object>();
                    dicParam3[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG].ToString();
                    dicParam3["BIG_AREA_ID"] = treeId;
                    dicParam3["AREA_ID"] = dic["PARENT_LINK_ID"];
                    dicParam3["BIG_AREA_CODE"] = dic["ORG_CODE"];
                    dicParam3["BIG_AREA_NAME"] = dic["ORG_NAME"];
                    dicParam3["CREATOR"] = dic["CREATOR"];
                    dicParam3["MODIFIER"] = dic["MODIFIER"];
                    dicParam3["IS_ENABLE"] = dic["IS_ENABLE"];
                    if (dic.ContainsKey("ORDER_NO"))
                        dicParam3["ORDER_NO"] = dic["ORDER_NO"];
                    else
                        dicParam3["ORDER_NO"] = 0;
                    dicParam3["CAR_BRAND_CODE"] = GetCarBrandCode(dic["PARENT_ORG_TREE_ID"].ToString());
                    SaveBigArea(dicParam3, trans);
                }
                // Type '5' follows the same pattern for T_MDM_ORG_SMALL_AREA, with PARENT_LINK_ID
                // giving the id of the parent big area.
                if (dic["ORG_BELONG_TYPE"].ToString() == "5")
                {
                    IDictionary<string, object> dicParam4 = new Dictionary<string, object>();
                    dicParam4[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG].ToString();
                    dicParam4["BIG_AREA_ID"] = dic["PARENT_LINK_ID"];
                    dicParam4["SMALL_AREA_ID"] = treeId;
                    dicParam4["SMALL_AREA_CODE"] = dic["ORG_CODE"];
                    dicParam4["SMALL_AREA_NAME"] = dic["ORG_NAME"];
                    dicParam4["CREATOR"] = dic["CREATOR"];
                    dicParam4["MODIFIER"] = dic["MODIFIER"];
                    dicParam4["IS_ENABLE"] = dic["IS_ENABLE"];
                    if (dic.ContainsKey("ORDER_NO"))
                        dicParam4["ORDER_NO"] = dic["ORDER_NO"];
                    else
                        dicParam4["ORDER_NO"] = 0;
                    dicParam4["CAR_BRAND_CODE"] = GetCarBrandCode(dic["PARENT_ORG_TREE_ID"].ToString());
                    SaveSmallArea(dicParam4, trans);
                }
                // Type '8' gets a T_MDM_ORG_DEPT row whose ORG_ID is the company id, which may
                // already be the node's own id after the "-1" rule above. PARENT_ORG_TREE_ID is
                // passed so SaveDeptInfo can find a parent department.
                if (dic["ORG_BELONG_TYPE"].ToString() == "8")
                {
                    IDictionary<string, object> dicParam5 = new Dictionary<string, object>();
                    dicParam5[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG].ToString();
                    dicParam5["ORG_ID"] = dic["RELATION_PK_ID"];
                    dicParam5["DEPT_ID"] = treeId;
                    dicParam5["DEPT_CODE"] = dic["ORG_CODE"];
                    dicParam5["DEPT_NAME"] = dic["ORG_NAME"];
                    dicParam5["CREATOR"] = dic["CREATOR"];
                    dicParam5["MODIFIER"] = dic["MODIFIER"];
                    dicParam5["IS_ENABLE"] = dic["IS_ENABLE"];
                    dicParam5["PARENT_ORG_TREE_ID"] = dic["PARENT_ORG_TREE_ID"];
                    dicParam5["RELATION_PK_ID"] = dic["RELATION_PK_ID"];
                    SaveDeptInfo(dicParam5, trans);
                }
                // SaveRelation runs after the detail insert and rewrites ORG_TREE_ID,
                // PARENT_ORG_TREE_ID, RELATION_PK_ID and PARENT_ORG_TYPE in dic as it climbs.
                // Nothing after this line may rely on those keys; ORG_BELONG_TYPE, which the next
                // check reads, is left alone.
                SaveRelation(treeid, dic, trans);
                // Every type except '1' is passed to MpFrameworkInfo.UpdateSysOrgInfo with the new
                // tree id as ORG_ID, inside the same transaction.
                if (dic["ORG_BELONG_TYPE"].ToString() != "1")
                {
                    MpFrameworkInfo frameworkInfo = new MpFrameworkInfo();
                    IDictionary<string, object> dic1 = new Dictionary<string, object>();
                    dic1["ORG_ID"] = treeid;
                    frameworkInfo.UpdateSysOrgInfo(dic1, trans);
                }
                if (tran == null) trans.Commit();

            }
            catch (Exception ex)
            {
                if (tran == null) trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }
        /// <summary>
        /// 修改CARDMP关联表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int UpdateRelationReal(IDictionary<string, object> dic)
        {
            // Updates a node and its detail row in one new transaction, guarded by optimistic
            // concurrency. The UPDATE matches only while UPDATE_CONTROL_ID still equals the token
            // the caller read, and it replaces that token with a new SYS_GUID. Example: two
            // editors read token K; the first save sets a new token, so the second, still sending
            // K, matches zero rows, throws ConcurrencyException and rolls back.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
                    sbsql = new StringBuilder();
                    IDictionary<string, string> dicParam = dic.DicFilterToNew("ORG_NAME,ORG_CODE,MODIFIER,IS_ENABLE,ORG_TREE_ID,UPDATE_CONTROL_ID");
                    sbsql.Append(@"UPDATE T_MDM_ORG_RELATION_REAL T
                               SET 
                                   T.ORG_NAME          = @ORG_NAME,
                                   T.ORG_CODE         = @ORG_CODE,
                                   T.MODIFIER          = @MODIFIER,
                                   T.IS_ENABLE          = @IS_ENABLE,
                                   T.UPDATE_CONTROL_ID          = sys_guid(),
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.ORG_TREE_ID = @ORG_TREE_ID AND  T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                    i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    if (i == 0)
                    {
                        throw new ConcurrencyException();
                    }
                    // Detail rows are found by the node's LINK_ID, which SaveRelationReal set to
                    // the tree id for these types. Their row counts are not checked, so a missing
                    // detail row does not fail the save.
                    if (dic["ORG_BELONG_TYPE"].ToString() == "6")
                    {
                        sbsql = new StringBuilder();
                        // ORDER_NO from dic is written to zones, small areas and big areas; the
                        // department update below has no ORDER_NO.
                        IDictionary<string, string> DBPara = dic.DicFilterToNew("ORG_CODE,ORG_NAME,MODIFIER,IS_ENABLE,LINK_ID,ORDER_NO");

                        sbsql.Append(@"UPDATE T_MDM_ORG_ZONE T
                               SET 
                                   T.AREA_CODE          = @ORG_CODE,
                                   T.AREA_NAME         = @ORG_NAME,
                                   T.MODIFIER          = @MODIFIER,
                                   T.ORDER_NO          = @ORDER_NO,
                                   T.IS_ENABLE          = @IS_ENABLE,
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.AREA_ID = @LINK_ID ");
                        DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    }
                    if (dic["ORG_BELONG_TYPE"].ToString() == "5")
                    {
                        sbsql = new StringBuilder();
                        IDictionary<string, string> DBPara = dic.DicFilterToNew("ORG_CODE,ORG_NAME,MODIFIER,IS_ENABLE,LINK_ID,ORDER_NO");

                        sbsql.Append(@"UPDATE T_MDM_ORG_SMALL_AREA T
                               SET 
                                   T.SMALL_AREA_CODE          = @ORG_CODE,
                                   T.SMALL_AREA_NAME         = @ORG_NAME,
                                   T.MODIFIER          = @MODIFIER,
                                    T.ORDER_NO          = @ORDER_NO,
                                   T.IS_ENABLE          = @IS_ENABLE,
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.SMALL_AREA_ID  = @LINK_ID ");
                        DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    }
                    if (dic["ORG_BELONG_TYPE"].ToString() == "4")
                    {
                        sbsql = new StringBuilder();
                        IDictionary<string, string> DBPara = dic.DicFilterToNew("ORG_CODE,ORG_NAME,MODIFIER,IS_ENABLE,LINK_ID,ORDER_NO");

                        sbsql.Append(@"UPDATE T_MDM_ORG_BIG_AREA T
                               SET 
                                   T.BIG_AREA_CODE          = @ORG_CODE,
                                   T.BIG_AREA_NAME         = @ORG_NAME,
                                   T.ORDER_NO          = @ORDER_NO,
                                   T.MODIFIER          = @MODIFIER,
                                   T.IS_ENABLE          = @IS_ENABLE,
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.BIG_AREA_ID = @LINK_ID ");
                        DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    }
                    if (dic["ORG_BELONG_TYPE"].ToString() == "8")
                    {
                        sbsql = new StringBuilder();
                        IDictionary<string, string> DBPara = dic.DicFilterToNew("ORG_CODE,ORG_NAME,MODIFIER,IS_ENABLE,LINK_ID");

                        sbsql.Append(@"UPDATE T_MDM_ORG_DEPT T
                               SET 
                                   T.DEPT_CODE          = @ORG_CODE,
                                   T.DEPT_NAME         = @ORG_NAME,
                                   T.MODIFIER          = @MODIFIER,
                                   T.IS_ENABLE          = @IS_ENABLE,
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.DEPT_ID = @LINK_ID ");
                        DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                        // For departments with ORG_TYPE "3", the system organization's COMPANYID
                        // is also refreshed from the relation_real row with the same ORG_CODE.
                        if (dic.ContainsKey("ORG_TYPE") && dic["ORG_TYPE"].ToString() == "3")
                            SaveCOMPANYID(dic, trans);
                    }
                // As in SaveRelationReal, every type except '1' is passed to UpdateSysOrgInfo,
                // this time with the existing tree id.
                if (dic["ORG_BELONG_TYPE"].ToString() != "1")
                {
                    MpFrameworkInfo frameworkInfo = new MpFrameworkInfo();
                    IDictionary<string, object> dic1 = new Dictionary<string, object>();
                    dic1["ORG_ID"] = dic["ORG_TREE_ID"].ToString();
                    frameworkInfo.UpdateSysOrgInfo(dic1, trans);
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }
        /// <summary>
        /// 保存关系表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveRelation(string treeid,IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Records the node treeid against each of its ancestors by recursion. If
            // PARENT_ORG_TREE_ID exists, it inserts (treeid, parent, parent's tree type) into
            // T_MDM_ORG_RELATION, moves dic one level up and calls itself. The walk stops at the
            // first parent id that has no relation_real row. Example: new node N under B under A,
            // where A's parent has no row, writes (N,B) and (N,A).
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {                           
                // A positive count for the parent also guarantees that the QueryRelationTree
                // lookup below has a row 0 to read.
                if (CheckParentTree(dic["PARENT_ORG_TREE_ID"].ToString(),dic[StaticConstant.UNIQUE_FLAG].ToString()))
                {          
                    IDictionary<string, object> dic1 = new Dictionary<string,object>();
                    dic1["ORG_TREE_ID"] = dic["PARENT_ORG_TREE_ID"].ToString();
                    //通过父节点树id拿到其父节点的树节点类型
                    DataTable dt = QueryRelationTree(dic1);
                    // PARENT_ORG_TYPE receives the parent's TREE_TYPE column; GetCarBrandCode
                    // later matches this column against '7'.
                    dic["PARENT_ORG_TYPE"] = dt.Rows[0]["TREE_TYPE"].ToString();
                    // TREE_TYPE, ORG_BELONG_TYPE, CREATOR and the other copied values stay those
                    // of the new node at every level. Only the parent id, company id and parent
                    // type change as the walk climbs.
                    IDictionary<string, string> dicParam = dic.DicFilterToNew("PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,IS_ENABLE,RELATION_PK_ID");
                    sbsql.Append(@"insert into t_mdm_org_relation(relation_pk_id,org_tree_id,parent_org_tree_id,tree_type,org_belong_type,parent_org_type,creator,modifier,is_enable,companyid)
                                values(sys_guid(),'"+treeid+"',:PARENT_ORG_TREE_ID,:TREE_TYPE,:ORG_BELONG_TYPE,:PARENT_ORG_TYPE,:CREATOR,:MODIFIER,:IS_ENABLE,:RELATION_PK_ID)");
                    i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                    // These three keys move dic to the parent's position, so the next call treats
                    // the grandparent as parent and the parent's company as RELATION_PK_ID. dic is
                    // shared with the caller and keeps these last values afterwards.
                    dic["ORG_TREE_ID"] = dt.Rows[0]["ORG_TREE_ID"].ToString();
                    dic["PARENT_ORG_TREE_ID"] = dt.Rows[0]["PARENT_ORG_TREE_ID"].ToString();
                    dic["RELATION_PK_ID"] = dt.Rows[0]["COMPANYID"].ToString();
                    // The nested call receives trans, so it joins this transaction and never
                    // commits; only an outermost call that opened its own transaction commits.
                    SaveRelation(treeid,dic,trans);
                }
                if (tran == null) trans.Commit();

            }
            catch (Exception ex)
            {
                if (tran == null) trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }
        /// <summary>
        /// 检查父节点是否存在
        /// </summary>
        /// <param name="treeid"></param>
        /// <returns></returns>
        public bool CheckParentTree(string treeid, string unique_flag)
        {
            // Returns true when any relation_real row has this tree id. A missing id just yields a
            // count of 0, and the result is false.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_RELATION_REAL T WHERE T.ORG_TREE_ID=@ORG_TREE_ID");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("ORG_TREE_ID", treeid);
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, unique_flag, null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (checkinfo > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 查询CARDMP树型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRelationTree(IDictionary<string, object> dicParam)
        {
            // Builds the node query from optional filters whose values are spliced into the SQL
            // through QuoteLiteral and QuoteInList. ORDER_NO comes from the detail table matching
            // the node's belong type ('7', '6', '4' or '5'); other types get null. In Oracle's
            // ascending sort, the null rows follow the numbered ones, and org code orders each
            // group.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT t.*,decode(t.org_belong_type,'7',t1.order_no,'6',t2.order_no,'4',t3.order_no,'5',t4.order_no)as order_no  FROM T_MDM_ORG_RELATION_REAL T
                        left join t_mdm_car_brand t1 on (t.link_id=t1.car_brand_code and t.org_belong_type='7') 
                        left join t_mdm_org_zone t2 on (t.link_id=t2.area_id  and t.org_belong_type='6')
                        left join t_mdm_org_big_area t3 on (t.link_id=t3.big_area_id and t.org_belong_type='4') 
                        left join t_mdm_org_small_area t4 on (t.link_id=t4.small_area_id and t.org_belong_type='5')      
                        where 1=1  ");
            // A key present with a blank value adds no filter, the same as an absent key.
            if (dicParam.ContainsKey("COMPANY_ID"))
            {
                if (dicParam["COMPANY_ID"].ToString().Trim().Length > 0)
                {
                    parser.Sql(" AND  T.COMPANYID = " + QuoteLiteral(dicParam["COMPANY_ID"].ToString()) + " ");
                }
            }
            if (dicParam.ContainsKey("ORG_TREE_ID"))
            {
                if (dicParam["ORG_TREE_ID"].ToString().Trim().Length > 0)
                {
                    parser.Sql(" AND  T.ORG_TREE_ID = " + QuoteLiteral(dicParam["ORG_TREE_ID"].ToString()) + " ");
                }
            }
            if (dicParam.ContainsKey("TREE_TYPE"))
            {
                if (dicParam["TREE_TYPE"].ToString().Trim().Length > 0)
                {
                    // The tree-type filter also lets through company nodes, whose tree id equals
                    // their company id, so a company root appears whichever tree type is
                    // requested.
                    parser.Sql(" AND  (T.TREE_TYPE = " + QuoteLiteral(dicParam["TREE_TYPE"].ToString()) + " or T.ORG_TREE_ID=companyid)");
                }
            }
            if (dicParam.ContainsKey("IS_ENABLE"))
            {
                if (dicParam["IS_ENABLE"].ToString().Trim().Length > 0)
                {
                    parser.Sql(" AND  T.IS_ENABLE = " + QuoteLiteral(dicParam["IS_ENABLE"].ToString()));
                }
            }
            // The *_ONLY flags below act on the key's presence alone, so any value, even an empty
            // one, turns them on. DEPT_ONLY keeps belong types '8', '0' and '1'.
            if (dicParam.ContainsKey("DEPT_ONLY"))
            {              
                    parser.Sql(" AND  (T.ORG_BELONG_TYPE = '8' or T.ORG_BELONG_TYPE ='0' or T.ORG_BELONG_TYPE ='1') ");               
            }
            if (dicParam.ContainsKey("GROUP_DEPT_ONLY"))
            {
                // GROUP_DEPT_ONLY keeps types 8, 2, 6, 5 and 4, plus type '1' nodes that are not
                // their own company.
                parser.Sql(" AND  (T.ORG_BELONG_TYPE = '8' or T.ORG_BELONG_TYPE ='2' or ((T.ORG_BELONG_TYPE ='1')and(T.ORG_TREE_ID!=companyid)) or T.ORG_BELONG_TYPE ='6'or T.ORG_BELONG_TYPE ='5'or T.ORG_BELONG_TYPE ='4')");
            }
            if (dicParam.ContainsKey("SUPPLIER_DEPT_ONLY"))
            {
                parser.Sql(" AND  (T.ORG_BELONG_TYPE = '8' or T.ORG_BELONG_TYPE ='3')");
            }
            if (dicParam.ContainsKey("DLR_ONLY"))
            {
                parser.Sql(" AND  (T.ORG_BELONG_TYPE = '8' or T.ORG_BELONG_TYPE ='1')");
            }
            if (dicParam.ContainsKey("FACTORY_ONLY"))
            {
                // FACTORY_ONLY removes company roots of types 1, 2 and 3 but keeps other nodes of
                // those types.
                parser.Sql(" AND NOT (T.ORG_BELONG_TYPE in ('1','2','3') and T.ORG_TREE_ID = COMPANYID)");
            }
            if (dicParam.ContainsKey("ORG_BELONG_TYPE"))
            {
                if (dicParam["ORG_BELONG_TYPE"].ToString().Trim().Length > 0)
                {
                    // Accepts a comma list: "4,'5'" becomes in ('4','5').
                    parser.Sql(" AND  T.ORG_BELONG_TYPE in (" + QuoteInList(dicParam["ORG_BELONG_TYPE"].ToString().Trim()) + ")");
                }
            }
            if (dicParam.ContainsKey("ONLY_ORG_BRAND"))
            {
                if (dicParam["ONLY_ORG_BRAND"].ToString().Trim().Length > 0)
                {
                    // Among type '7' nodes, only the one whose LINK_ID equals the given value
                    // survives; nodes of every other type pass unchanged.
                    parser.Sql(" AND ((T.ORG_BELONG_TYPE='7' AND T.LINK_ID=" + QuoteLiteral(dicParam["ONLY_ORG_BRAND"].ToString().Trim()) + ") OR T.ORG_BELONG_TYPE!='7')");
                }
            } 
            parser.Sql(" order by order_no asc,t.org_code asc ");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询树对应Link_ID
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRelationLinkid(IDictionary<string, object> dicParam)
        {
            // Maps one or more tree ids, given as a comma list, to their LINK_IDs. Without
            // ORG_TREE_ID, every node's LINK_ID is returned.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT LINK_ID
                          FROM T_MDM_ORG_RELATION_REAL T where 1=1  ");
            if (dicParam.ContainsKey("ORG_TREE_ID"))
            {
                if (dicParam["ORG_TREE_ID"].ToString().Trim().Length > 0)
                {
                    parser.Sql(" AND  ORG_TREE_ID in (" + QuoteInList(dicParam["ORG_TREE_ID"].ToString()) + ")");
                }
            }
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询CARDMP树型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRelationCheckTree(IDictionary<string, object> dicParam)
        {
            // Returns tree ids whose relation_real PARENT_ORG_TREE_ID matches, optionally of one
            // belong type. SaveRelationReal writes that column once with the immediate parent, so
            // only direct children match. With neither key, every tree id is returned.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT ORG_TREE_ID
                          FROM T_MDM_ORG_RELATION_REAL T where 1=1  ");
            if (dicParam.ContainsKey("PARENT_ORG_TREE_ID"))
            {
                if (dicParam["PARENT_ORG_TREE_ID"].ToString().Trim().Length > 0)
                {
                    parser.Sql(" AND  PARENT_ORG_TREE_ID = " + QuoteLiteral(dicParam["PARENT_ORG_TREE_ID"].ToString()));
                }
            }
            if (dicParam.ContainsKey("ORG_BELONG_TYPE"))
            {
                if (dicParam["ORG_BELONG_TYPE"].ToString().Trim().Length > 0)
                {
                    parser.Sql(" AND  ORG_BELONG_TYPE = " + QuoteLiteral(dicParam["ORG_BELONG_TYPE"].ToString()));
                }
            }
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 检查区域编码是否存在
        /// </summary>
        /// <returns></returns>
        public bool isExitAreaCode(IDictionary<string, object> dic)
        {
            // Returns true when any zone already has this code, ignoring case on both sides. There
            // is no exclusion id, so during an edit the zone's own code counts as taken.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM t_mdm_org_zone T WHERE upper(T.AREA_CODE)=@AREA_CODE");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("AREA_CODE", dic["AREA_CODE"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(),null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (checkinfo > 0) return true; else return false;
        }
        /// <summary>
        /// 检查区域名称是否存在
        /// </summary>
        /// <returns></returns>
        public bool isExitAreaName(IDictionary<string, object> dic)
        {
            // Same case-insensitive existence test, applied to zone names.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM t_mdm_org_zone T WHERE upper(T.AREA_NAME)=@AREA_NAME");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("AREA_NAME", dic["AREA_NAME"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (checkinfo > 0) return true; else return false;
        }
        /// <summary>
        /// 保存区域
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveArea(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Inserts one zone row, opening its own transaction only when none is passed. A
            // missing IS_ENABLE or CAR_BRAND_CODE defaults to "1". A key present with "" is stored
            // as "", for example the "" that GetCarBrandCode returns when it finds no code.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {
                IDictionary<string, string> dicParam = dic.DicFilterToNew("AREA_ID,AREA_CODE,AREA_NAME,CREATOR,MODIFIER,ORG_TREE_ID");
                sbsql.Append(@"insert into t_mdm_org_zone(area_id,area_code,area_name,creator,modifier,org_tree_id,is_enable,order_no,car_brand_code)
                                values(:AREA_ID,:AREA_CODE,:AREA_NAME,:CREATOR,:MODIFIER,:ORG_TREE_ID,:IS_ENABLE,:ORDER_NO,:CAR_BRAND_CODE)");
                if (dic.ContainsKey("IS_ENABLE"))
                    dicParam["IS_ENABLE"] = dic["IS_ENABLE"].ToString();
                else
                    dicParam["IS_ENABLE"] = "1";
                if(dic.ContainsKey("CAR_BRAND_CODE"))
                    dicParam["CAR_BRAND_CODE"] = dic["CAR_BRAND_CODE"].ToString();
                else
                    dicParam["CAR_BRAND_CODE"] = "1";
                // Without a usable ORDER_NO, the zone goes last as max+1 over all zones: an
                // existing maximum of 7 gives "8". On an empty table MAX returns NULL, seen as
                // DBNull, so numbering starts at "1".
                if (dic.ContainsKey("ORDER_NO") && dic["ORDER_NO"].ToString() != "")
                    dicParam["ORDER_NO"] = dic["ORDER_NO"].ToString();
                else
                {
                    string selectsql = "select max(t.order_no) from t_mdm_org_zone t";
                    // The lookup runs with trans, no parameters and a null unique flag.
                    DataTable dt = DBVairable.QueryDataByVairableWithTrans(selectsql, new List<Parameter>(), null,trans);
                    if (dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value)
                        dicParam["ORDER_NO"] = (int.Parse(dt.Rows[0][0].ToString()) + 1).ToString();
                    else
                        dicParam["ORDER_NO"] = "1";
                }
                i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                if (tran == null) trans.Commit();

            }
            catch (Exception ex)
            {
                if (tran == null) trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }

        /// <summary>
        /// 检查大区编码是否存在
        /// </summary>
        /// <returns></returns>
        public bool isExitBigAreaCode(IDictionary<string, object> dic)
        {
            // Case-insensitive existence test for big area codes, with no exclusion id for edits.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_BIG_AREA T WHERE upper(T.BIG_AREA_CODE)=@BIG_AREA_CODE");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("BIG_AREA_CODE", dic["BIG_AREA_CODE"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(),null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (checkinfo > 0) return true; else return false;
        }
        /// <summary>
        /// 检查区域名称是否存在
        /// </summary>
        /// <returns></returns>
        public bool isExitBigAreaName(IDictionary<string, object> dic)
        {
            // Case-insensitive existence test for big area names.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_BIG_AREA T WHERE upper(T.BIG_AREA_NAME)=@BIG_AREA_NAME");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("BIG_AREA_NAME", dic["BIG_AREA_NAME"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (checkinfo > 0) return true; else return false;
        }
        /// <summary>
        /// 保存大区域
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveBigArea(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Same flow as SaveArea for T_MDM_ORG_BIG_AREA, with AREA_ID linking to the parent
            // zone. Order numbers are counted across all big areas, not per zone, so a maximum of
            // 12 anywhere gives 13.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {
                IDictionary<string, string> dicParam = dic.DicFilterToNew("BIG_AREA_ID,AREA_ID,BIG_AREA_CODE,BIG_AREA_NAME,CREATOR,MODIFIER");
                sbsql.Append(@"insert into t_mdm_org_big_area(big_area_id,area_id,big_area_code,big_area_name,creator,modifier,IS_ENABLE,ORDER_NO,CAR_BRAND_CODE)
                                values(:BIG_AREA_ID,:AREA_ID,:BIG_AREA_CODE,:BIG_AREA_NAME,:CREATOR,:MODIFIER,:IS_ENABLE,:ORDER_NO,:CAR_BRAND_CODE)");
                if (dic.ContainsKey("IS_ENABLE"))
                    dicParam["IS_ENABLE"] = dic["IS_ENABLE"].ToString();
                else
                    dicParam["IS_ENABLE"] = "1";
                if (dic.ContainsKey("CAR_BRAND_CODE"))
                    dicParam["CAR_BRAND_CODE"] = dic["CAR_BRAND_CODE"].ToString();
                else
                    dicParam["CAR_BRAND_CODE"] = "1";
                if (dic.ContainsKey("ORDER_NO") && dic["ORDER_NO"].ToString() != "")
                    dicParam["ORDER_NO"] = dic["ORDER_NO"].ToString();
                else
                {
                    string selectsql = "select max(t.order_no) from t_mdm_org_big_area t";
                    DataTable dt = DBVairable.QueryDataByVairableWithTrans(selectsql, new List<Parameter>(), null,trans);
                    if (dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value)
                        dicParam["ORDER_NO"] = (int.Parse(dt.Rows[0][0].ToString()) + 1).ToString();
                    else
                        dicParam["ORDER_NO"] = "1";
                }
                i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                if (tran == null) trans.Commit();

            }
            catch (Exception ex)
            {
                if (tran == null) trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }
        /// <summary>
        /// 检查小区编码是否存在
        /// </summary>
        /// <returns></returns>
        public bool isExitSmallAreaCode(IDictionary<string, object> dic)
        {
            // Case-insensitive existence test for small area codes, with no exclusion id for
            // edits.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_SMALL_AREA T WHERE upper(T.SMALL_AREA_CODE)=@SMALL_AREA_CODE");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("SMALL_AREA_CODE", dic["SMALL_AREA_CODE"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(),null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (checkinfo > 0) return true; else return false;
        }
        /// <summary>
        /// 检查小区名称是否存在
        /// </summary>
        /// <returns></returns>
        public bool isExitSmallAreaName(IDictionary<string, object> dic)
        {
            // Case-insensitive existence test for small area names.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_SMALL_AREA T WHERE upper(T.SMALL_AREA_NAME)=@SMALL_AREA_NAME");
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("SMALL_AREA_NAME", dic["SMALL_AREA_NAME"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            if (checkinfo > 0) return true; else return false;
        }
        /// <summary>
        /// 保存小区
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveSmallArea(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Same flow for small areas, linked to their big area by BIG_AREA_ID, with ORDER_NO
            // numbered across the whole T_MDM_ORG_SMALL_AREA table.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {
                IDictionary<string, string> dicParam = dic.DicFilterToNew("SMALL_AREA_ID,BIG_AREA_ID,SMALL_AREA_CODE,SMALL_AREA_NAME,CREATOR,MODIFIER");
                sbsql.Append(@"insert into T_MDM_ORG_SMALL_AREA(SMALL_AREA_ID,BIG_AREA_ID,SMALL_AREA_CODE,SMALL_AREA_NAME,CREATOR,MODIFIER,IS_ENABLE,ORDER_NO,CAR_BRAND_CODE)
                                values(:SMALL_AREA_ID,:BIG_AREA_ID,:SMALL_AREA_CODE,:SMALL_AREA_NAME,:CREATOR,:MODIFIER,:IS_ENABLE,:ORDER_NO,:CAR_BRAND_CODE)");
                if (dic.ContainsKey("IS_ENABLE"))
                    dicParam["IS_ENABLE"] = dic["IS_ENABLE"].ToString();
                else
                    dicParam["IS_ENABLE"] = "1";
                if (dic.ContainsKey("CAR_BRAND_CODE"))
                    dicParam["CAR_BRAND_CODE"] = dic["CAR_BRAND_CODE"].ToString();
                else
                    dicParam["CAR_BRAND_CODE"] = "1";
                if (dic.ContainsKey("ORDER_NO") && dic["ORDER_NO"].ToString() != "")
                    dicParam["ORDER_NO"] = dic["ORDER_NO"].ToString();
                else
                {
                    string selectsql = "select max(t.order_no) from T_MDM_ORG_SMALL_AREA t";
                    DataTable dt = DBVairable.QueryDataByVairableWithTrans(selectsql, new List<Parameter>(), null,trans);
                    if (dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value)
                        dicParam["ORDER_NO"] = (int.Parse(dt.Rows[0][0].ToString()) + 1).ToString();
                    else
                        dicParam["ORDER_NO"] = "1";
                }
                i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                if (tran == null) trans.Commit();

            }
            catch (Exception ex)
            {
                if (tran == null) trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }
        /// <summary>
        /// 删除组织树节点
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int DelRelationReal(IDictionary<string, object> dic)
        {
            // Deletes the nodes listed in ORG_TREE_ID, a comma list, from relation_real, along
            // with their own rows in the relation table, in one transaction. It returns the two
            // delete counts added together. Example: "T1,T2" becomes IN ('T1','T2'); one node row
            // each plus two ancestor rows each gives 2 + 4 = 6. Detail rows and relation rows
            // naming these nodes as parent are left in place.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
                SqlQueryParser parser = new SqlQueryParser();
                parser.Sql(string.Format(@"DELETE FROM T_MDM_ORG_RELATION_REAL WHERE ORG_TREE_ID in ({0})", QuoteInList(dic["ORG_TREE_ID"].ToString())));
                      
                i += parser.Update(dic,trans);
                parser = new SqlQueryParser();
                parser.Sql(string.Format(@"DELETE FROM T_MDM_ORG_RELATION WHERE ORG_TREE_ID in ({0})", QuoteInList(dic["ORG_TREE_ID"].ToString())));         
                i += parser.Update(dic,trans);
                
                trans.Commit();

            }
            catch (Exception ex)
            {
                trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }        
        /// <summary>
        /// 检查部门编码是否存在
        /// </summary>
        /// <returns></returns>
        public bool isExitDeptCode(IDictionary<string, object> dic)
        {
            // Exact-match code check across departments. A non-blank DEPT_ID excludes that
            // department, so an edit can keep its own code.
            int checkinfo = 0;
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_DEPT T WHERE T.DEPT_CODE=@DEPT_CODE");
             if (dic.ContainsKey("DEPT_ID") && dic["DEPT_ID"].ToString().Trim().Length > 0)
             {
                 sbsql.Append(" and DEPT_ID <> @DEPT_ID");
             }            
            IDictionary<string, string> DBPara = new Dictionary<string, string>();
            DBPara.Add("DEPT_CODE", dic["DEPT_CODE"].ToString());
            if (dic.ContainsKey("DEPT_ID"))
                DBPara.Add("DEPT_ID", dic["DEPT_ID"].ToString());
            
            DataTable dt = DBVairable.QueryDataByVairable(sbsql.ToString(), DBPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                checkinfo = int.Parse(dt.Rows[0]["NUM"].ToString());
            
            if (checkinfo > 0) return true; else return false;
        }
        /// <summary>
        /// 保存部门
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveDeptInfo(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Inserts a department and works out its parent. PARENT_DEPT_ID starts as "0" and
            // becomes the parent node's LINK_ID only when that parent is a belong-type '8' node;
            // SaveRelationReal sets such a LINK_ID to the parent's tree id. A department directly
            // under a company keeps "0". IS_DLR_DEPT is fixed at '0'.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {
                DataTable dtRelation = new DataTable();
                IDictionary<string, object> dicRelation = new Dictionary<string, object>();
                dicRelation["ORG_TREE_ID"] = dic["PARENT_ORG_TREE_ID"];
                //查出父节点部门id
                dic["PARENT_DEPT_ID"] = "0";
                // The parent lookup passes only ORG_TREE_ID, so none of QueryRelationTree's type
                // or enable filters apply.
                dtRelation = QueryRelationTree(dicRelation);
                if (dtRelation.Rows.Count > 0)
                {
                    if (dtRelation.Rows[0]["ORG_BELONG_TYPE"].ToString().Trim() == "8")
                        dic["PARENT_DEPT_ID"] = dtRelation.Rows[0]["LINK_ID"].ToString();
                }
                IDictionary<string, string> dicParam = dic.DicFilterToNew("DEPT_ID,ORG_ID,DEPT_CODE,DEPT_NAME,PARENT_DEPT_ID,IS_DLR_DEPT,CREATOR,MODIFIER,IS_ENABLE");
                sbsql.Append(@"insert into T_MDM_ORG_DEPT(DEPT_ID,ORG_ID,DEPT_CODE,DEPT_NAME,PARENT_DEPT_ID,IS_DLR_DEPT,CREATOR,MODIFIER,IS_ENABLE)
                                values(:DEPT_ID,:ORG_ID,:DEPT_CODE,:DEPT_NAME,:PARENT_DEPT_ID,'0',:CREATOR,:MODIFIER,:IS_ENABLE)");
                i = DBVairable.UpdateDataByVairableWithTrans(sbsql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                if (tran == null) trans.Commit();

            }
            catch (Exception ex)
            {
                if (tran == null) trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }
        /// <summary>
        /// 通过部门的orgid得到车型
        /// </summary>
        /// <param name="orgID"></param>
        /// <returns></returns>
        public string GetCarBrandCode(string orgID)
        {
            // Returns the LINK_ID of orgID's relation_real row when orgID is a type '7' node
            // itself, or has a relation row with PARENT_ORG_TYPE '7'; otherwise it returns "". Any
            // exception is swallowed and also gives "", so callers cannot tell a failed lookup
            // from a missing code. SaveRelationReal calls it with the new node's parent id.
            try
            {
                 IDictionary<string, object> dicParam1 = new Dictionary<string, object>();
                 SqlQueryParser parser1 = new SqlQueryParser();
                 //只查询车型的组织节点
                 parser1.Sql(@"SELECT TR.LINK_ID FROM T_MDM_ORG_RELATION_REAL TR WHERE 
                            (TR.ORG_TREE_ID IN  ( SELECT T.ORG_TREE_ID FROM T_MDM_ORG_RELATION T WHERE T.PARENT_ORG_TYPE='7' AND T.ORG_TREE_ID=" + QuoteLiteral(orgID) + @")) or
                            ((TR.ORG_TREE_ID =" + QuoteLiteral(orgID) + ") and TR.ORG_BELONG_TYPE='7')");
                 // An empty dictionary is passed because orgID is already spliced into the SQL
                 // through QuoteLiteral.
                 DataTable dtlink = parser1.Query(dicParam1);
                 if (dtlink.Rows.Count > 0)
                 {
                     return dtlink.Rows[0]["LINK_ID"].ToString();
                 }
                 return "";
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 保存companyid
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveCOMPANYID(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            // Copies COMPANYID from the relation_real node with the same ORG_CODE onto the system
            // organization row with that code. The scalar subquery must find at most one node:
            // Oracle raises an error when it returns more than one row and sets COMPANYID to null
            // when it finds none.
            int i = 0;
            StringBuilder sbsql = new StringBuilder();
            string[] keyCodes = new string[] { };
            DbTransaction trans = tran ?? Gateway.Default.BeginTransaction();
            try
            {
                StringBuilder sbsql1 = new StringBuilder();
                IDictionary<string, object> dicParam1 = new Dictionary<string, object>();
                dicParam1["ORG_CODE"] = dic["ORG_CODE"];
                // Only ORG_CODE is passed on for binding, and it feeds both placeholders in the
                // statement.
                IDictionary<string, string> dicParam = dicParam1.DicFilterToNew("ORG_CODE");
                sbsql1.Append(" UPDATE t_eap_sys_organization T SET T.COMPANYID=(SELECT R.COMPANYID FROM T_MDM_ORG_RELATION_REAL R WHERE R.ORG_CODE=:ORG_CODE) where T.ORG_CODE=:ORG_CODE");
                i = DBVairable.UpdateDataByVairableWithTrans(sbsql1.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                if (tran == null) trans.Commit();

            }
            catch (Exception ex)
            {
                if (tran == null) trans.Rollback();
                throw new DataAccessException(ex.Message);
            }
            return i;
        }

        /// <summary>
        /// Wraps a value as an SQL string literal, doubling each embedded single quote and treating
        /// null as empty. Example: a'b becomes 'a''b', and null becomes ''.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Trims the item and strips one pair of enclosing single quotes when both ends have one.
        /// Examples: " 'x' " gives x, "'x" stays 'x, and a lone "'" is kept because it is shorter
        /// than two characters.
        /// </summary>
        private static string UnquoteItem(string item)
        {
            string v = item.Trim();
            if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
                v = v.Substring(1, v.Length - 2);
            return v;
        }

        /// <summary>
        /// Turns a comma list into the body of an SQL IN list: "a, 'b'" becomes 'a','b'. Items are
        /// split on every comma, so a single value can't contain a comma, and an empty input yields
        /// the single item ''.
        /// </summary>
        private static string QuoteInList(string value)
        {
            List<string> quoted = new List<string>();
            foreach (string item in value.Split(','))
            {
                quoted.Add(QuoteLiteral(UnquoteItem(item)));
            }
            return string.Join(",", quoted.ToArray());
        }
    }
}
