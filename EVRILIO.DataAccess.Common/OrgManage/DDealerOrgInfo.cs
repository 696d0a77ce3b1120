/*
 * Reads and writes dealer master data in an Oracle schema, sending SQL through DBVairable or
 * SqlQueryParser and binding caller values as named parameters from dictionaries. Queries return
 * several things: the filtered dealer list, one dealer's detail by DLR_ID or ORG_ID, its enabled
 * brand links, its area placement, its service settings, and a count of clashing codes or names.
 * UpdateDlrOrgInfo saves one dealer inside the caller's transaction in a fixed order: employee,
 * account, dealer and organization rows, brand links, then tree placement. SaveDlrRelationInfo
 * keeps T_MDM_ORG_RELATION_REAL as each node's direct parent and T_MDM_ORG_RELATION as
 * node-to-ancestor rows, which the list's tree filter and the area queries read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using System.Collections;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// Holds no fields, and each method builds its own SQL text and parameter dictionary per call.
    /// The methods from QueryDealerList through UpdateDlrOrgInfo also read the caller's
    /// StaticConstant.UNIQUE_FLAG entry and forward it to DBVairable. That key must be present, or
    /// the indexer throws before any SQL runs.
    /// </summary>
    public class DDealerOrgInfo
    {
       /// <summary>
        /// 查询专营店通用函数
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDealerList(IDictionary<string, object> dic)
        {
            // 拼接sql语句
            StringBuilder strSql = new StringBuilder();
            // M walks T_MDM_ORG_RELATION_REAL down from each root (parent '-1'). Oracle applies
            // the org_belong_type = '1' filter after the walk, so only those nodes remain, but
            // their paths still hold every ancestor. Each '->'-joined path loses its leading '->'
            // and gains a trailing one, and segment n is cut between the (n-1)th and nth '>'. For
            // aa = 'OEM1->BR2->', OEM_ID is substr(aa,1,6-2) = 'OEM1', and BRAND_ID starts at 7
            // with length (11-2)-6 = 3, giving 'BR2'. A path with fewer levels makes the length
            // non-positive, so that column is null.
            strSql.Append(@"WITH M AS
                         (select X.org_tree_id,
                                 X.tree_type,
                                 X.companyid AS COMPANY_ID,
                                 substr(aa, 1, instr(aa, '>', 1, 1) - 2) as OEM_ID, --厂商ID
                                 substr(aa,
                                        instr(aa, '>', 1, 1) + 1,
                                        (instr(aa, '>', 1, 2) - 2) - instr(aa, '>', 1, 1)) as BRAND_ID, --品牌ID
                                 substr(aa,
                                        instr(aa, '>', 1, 2) + 1,
                                        (instr(aa, '>', 1, 3) - 2) - instr(aa, '>', 1, 2)) as AREA_ID, --地区ID
                                 substr(aa,
                                        instr(aa, '>', 1, 3) + 1,
                                        (instr(aa, '>', 1, 4) - 2) - instr(aa, '>', 1, 3)) as BIG_AREA_ID, --大区ID
                                 substr(aa,
                                        instr(aa, '>', 1, 4) + 1,
                                        (instr(aa, '>', 1, 5) - 2) - instr(aa, '>', 1, 4)) as SMALL_AREA_ID, --小区ID
                                 substr(aa,
                                        instr(aa, '>', 1, 5) + 1,
                                        (instr(aa, '>', 1, 6) - 2) - instr(aa, '>', 1, 5)) as DLR_ID, --专营店ID
                                 substr(bb, 1, instr(bb, '>', 1, 1) - 2) as OEM_CODE, --厂商编码
                                 substr(bb,
                                        instr(bb, '>', 1, 1) + 1,
                                        (instr(bb, '>', 1, 2) - 2) - instr(bb, '>', 1, 1)) as CAR_BRAND_CODE, --品牌编码
                                 substr(bb,
                                        instr(bb, '>', 1, 2) + 1,
                                        (instr(bb, '>', 1, 3) - 2) - instr(bb, '>', 1, 2)) as AREA_CODE, --地区编码
                                 substr(bb,
                                        instr(bb, '>', 1, 3) + 1,
                                        (instr(bb, '>', 1, 4) - 2) - instr(bb, '>', 1, 3)) as BIG_AREA_CODE, --大区编码
                                 substr(bb,
                                        instr(bb, '>', 1, 4) + 1,
                                        (instr(bb, '>', 1, 5) - 2) - instr(bb, '>', 1, 4)) as SMALL_AREA_CODE, --小区编码
                                 substr(cc, 1, instr(cc, '>', 1, 1) - 2) as OEM_NAME, --厂商名称
                                 substr(cc,
                                        instr(cc, '>', 1, 1) + 1,
                                        (instr(cc, '>', 1, 2) - 2) - instr(cc, '>', 1, 1)) as CAR_BRAND_CN, --品牌名称
                                 substr(cc,
                                        instr(cc, '>', 1, 2) + 1,
                                        (instr(cc, '>', 1, 3) - 2) - instr(cc, '>', 1, 2)) as AREA_NAME, --地区名称
                                 substr(cc,
                                        instr(cc, '>', 1, 3) + 1,
                                        (instr(cc, '>', 1, 4) - 2) - instr(cc, '>', 1, 3)) as BIG_AREA_NAME, --大区名称
                                 substr(cc,
                                        instr(cc, '>', 1, 4) + 1,
                                        (instr(cc, '>', 1, 5) - 2) - instr(cc, '>', 1, 4)) as SMALL_AREA_NAME --小区名称
                            from (Select a.tree_type,
                                         a.org_tree_id,
                                         a.org_name,
                                         a.org_code,
                                         a.parent_org_tree_id,
                                         a.companyid,
                                         substr(SYS_CONNECT_BY_PATH(a.LINK_ID, '->'), 3, 500) || '->' aa,
                                         substr(SYS_CONNECT_BY_PATH(a.ORG_CODE, '->'), 3, 500) || '->' bb,
                                         substr(SYS_CONNECT_BY_PATH(a.ORG_NAME, '->'), 3, 500) || '->' cc
                                    from T_MDM_ORG_RELATION_REAL a
                                   where /*a.companyid = 'HOST'
                                               and*/
                                   a.org_belong_type = '1'
                                   Start With a.parent_org_tree_id = '-1'
                                  Connect By Prior a.org_tree_id = a.parent_org_tree_id) X)
                        SELECT T.DLR_ID,T.DLR_CODE,
                               T.DLR_SHORT_NAME,
                               T.CAR_BRAND_CODE,
                               BR.CAR_BRAND_EN,
                               BR.CAR_BRAND_CN,
                               T.PROVINCE_ID,
                               T.CITY_ID,
                               T.COUNTY_ID,
                               P.PROVINCE_NAME,
                               M.CITY_NAME,
                               N.COUNTY_NAME,
                               T.ORG_TYPE,
                               f_db_getlookvalue('DB0062', T.ORG_TYPE, '') as ORG_TYPE_NAME,
                               T.IS_ENABLE,
                               decode(T.IS_ENABLE, '1', '启用', '0', '禁用 ', '') AS ENABLE_NAME,
                               T.ONLINE_FLAG,
                               decode(T.ONLINE_FLAG,
                                      '1',
                                      '已上线',
                                      '0',
                                      '未上线 ',
                                      '2',
                                      '老店(未上线)',
                                      '') AS ONLINE_STATUS,
                               decode(T.ONLINE_FLAG,
                                      '1',
                                      to_char(T.ONLINE_TIME, 'yyyy-mm-dd'),
                                      '0',
                                      ' ',
                                      '2',
                                      '',
                                      '') AS ONLINE_TIME2,
                               T.ONLINE_TIME,
                               PDLR.DLR_CODE AS PARENT_DLR_CODE,
                               PDLR.DLR_SHORT_NAME AS PARENT_DLR_NAME,
                               M0.AREA_ID AS AREA_ID0,
                               M0.AREA_CODE AS AREA_CODE0,
                               M0.AREA_NAME AS AREA_NAME0,
                               M0.BIG_AREA_ID AS BIG_AREA_ID0,
                               M0.BIG_AREA_CODE AS BIG_AREA_CODE0,
                               M0.BIG_AREA_NAME AS BIG_AREA_NAME0,
                               M0.SMALL_AREA_ID AS SMALL_AREA_ID0,
                               M0.SMALL_AREA_CODE AS SMALL_AREA_CODE0,
                               M0.SMALL_AREA_NAME AS SMALL_AREA_NAME0,
                               M1.AREA_ID AS AREA_ID1,
                               M1.AREA_CODE AS AREA_CODE1,
                               M1.AREA_NAME AS AREA_NAME1,
                               M1.BIG_AREA_ID AS BIG_AREA_ID1,
                               M1.BIG_AREA_CODE AS BIG_AREA_CODE1,
                               M1.BIG_AREA_NAME AS BIG_AREA_NAME1,
                               M1.SMALL_AREA_ID AS SMALL_AREA_ID1,
                               M1.SMALL_AREA_CODE AS SMALL_AREA_CODE1,
                               M1.SMALL_AREA_NAME AS SMALL_AREA_NAME1,
                               M2.AREA_ID AS AREA_ID2,
                               M2.AREA_CODE AS AREA_CODE2,
                               M2.AREA_NAME AS AREA_NAME2,
                               M2.BIG_AREA_ID AS BIG_AREA_ID2,
                               M2.BIG_AREA_CODE AS BIG_AREA_CODE2,
                               M2.BIG_AREA_NAME AS BIG_AREA_NAME2,
                               M2.SMALL_AREA_ID AS SMALL_AREA_ID2,
                               M2.SMALL_AREA_CODE AS SMALL_AREA_CODE2,
                               M2.SMALL_AREA_NAME AS SMALL_AREA_NAME2
                          FROM T_MDM_ORG_DLR T
                          LEFT JOIN T_MDM_CAR_BRAND BR
                            ON T.CAR_BRAND_CODE = BR.CAR_BRAND_CODE
                           AND BR.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_ORG_PROVINCE P
                            ON P.PROVINCE_ID = T.PROVINCE_ID
                          LEFT JOIN T_MDM_ORG_CITY M
                            ON M.CITY_ID = T.CITY_ID
                          LEFT JOIN T_MDM_ORG_COMMUNITY N
                            ON N.COUNTY_ID = T.COUNTY_ID
                          LEFT JOIN T_MDM_ORG_DLR PDLR
                            ON T.PARENT_DLR_ID = PDLR.DLR_ID
                          LEFT JOIN M M0
                            ON M0.DLR_ID = T.DLR_ID
                           AND M0.TREE_TYPE = '0'
                          LEFT JOIN M M1
                            ON M1.DLR_ID = T.DLR_ID
                           AND M1.TREE_TYPE = '1'
                          LEFT JOIN M M2
                            ON M2.DLR_ID = T.DLR_ID
                           AND M2.TREE_TYPE = '2'
                         WHERE T.COMP_TYPE = 'D' AND T.DLR_CODE NOT IN ('PV800','PV4S','PV') ");
            //声明存放参数的变量
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            //模糊查询的处理
            if (dic.ContainsKey("CAR_BRAND_CODE") && dic["CAR_BRAND_CODE"].ToString() != "")
            {
                // Each optional filter below is added only when its key exists and its value's
                // text is non-empty, so an empty string means no filter. A key present with a null
                // value throws NullReferenceException from ToString. Every filter fragment starts
                // with AND, so it extends the fixed WHERE clause.
                strSql.Append(" AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                // The key added to dicParam carries the placeholder's name. A filter edited on one
                // line but not the other leaves the SQL and its parameters out of step.
                dicParam.Add("CAR_BRAND_CODE", dic["CAR_BRAND_CODE"].ToString());
            }
            if (dic.ContainsKey("PROVINCE_ID") && dic["PROVINCE_ID"].ToString() != "")
            {
                strSql.Append(" AND T.PROVINCE_ID = @PROVINCE_ID");
                dicParam.Add("PROVINCE_ID", dic["PROVINCE_ID"].ToString());
            }
            if (dic.ContainsKey("CITY_ID") && dic["CITY_ID"].ToString() != "")
            {
                // Unlike the single-value filters, CITY_ID is handed whole to the database
                // function STR2VARLIST and matched against the column_value of the collection it
                // returns. One parameter can therefore carry several city IDs, in whatever form
                // that function splits.
                strSql.Append(" AND T.CITY_ID in(select a.column_value from table(STR2VARLIST(:CITY_ID)) a)");
                dicParam.Add("CITY_ID", dic["CITY_ID"].ToString());
            }
            if (dic.ContainsKey("COUNTY_ID") && dic["COUNTY_ID"].ToString() != "")
            {
                strSql.Append(" AND T.COUNTY_ID = @COUNTY_ID");
                dicParam.Add("COUNTY_ID", dic["COUNTY_ID"].ToString());
            }
            if (dic.ContainsKey("DLR_CODE") && dic["DLR_CODE"].ToString() != "")
            {
                strSql.Append(" AND T.DLR_CODE LIKE @DLR_CODE");
                // The value is wrapped in '%' on both sides, so a search for 'A01' is bound as
                // '%A01%' and matches any dealer code containing it. Any '%' or '_' the user types
                // keeps its LIKE meaning.
                dicParam.Add("DLR_CODE", "%" + dic["DLR_CODE"].ToString() + "%");
            }
            if (dic.ContainsKey("DLR_SHORT_NAME") && dic["DLR_SHORT_NAME"].ToString() != "")
            {
                // Uses the same containment match as DLR_CODE, applied to the short name.
                strSql.Append(" AND T.DLR_SHORT_NAME LIKE @DLR_SHORT_NAME");
                dicParam.Add("DLR_SHORT_NAME", "%" + dic["DLR_SHORT_NAME"].ToString() + "%");
            }
            if (dic.ContainsKey("ORG_TYPE") && dic["ORG_TYPE"].ToString() != "")
            {
                strSql.Append(" AND T.ORG_TYPE = @ORG_TYPE");
                dicParam.Add("ORG_TYPE", dic["ORG_TYPE"].ToString());
            }
            if (dic.ContainsKey("IS_ENABLE") && dic["IS_ENABLE"].ToString() != "")
            {
                strSql.Append(" AND T.IS_ENABLE = @IS_ENABLE");
                dicParam.Add("IS_ENABLE", dic["IS_ENABLE"].ToString());
            }
            if (dic.ContainsKey("ONLINE_FLAG") && dic["ONLINE_FLAG"].ToString() != "")
            {
                // ONLINE_FLAG is matched exactly, so each of the '0', '1' and '2' values labelled
                // in ONLINE_STATUS is selected on its own.
                strSql.Append(" AND T.ONLINE_FLAG = @ONLINE_FLAG");
                dicParam.Add("ONLINE_FLAG", dic["ONLINE_FLAG"].ToString());
            }
            //归属机构树
            if (dic.ContainsKey("SELECTED_TREE_NODE") && dic["SELECTED_TREE_NODE"].ToString() != "")
            {
                // Keeps a dealer only if its tree node (found in T_MDM_ORG_RELATION_REAL through
                // LINK_ID = DLR_ID) has a T_MDM_ORG_RELATION row whose parent is the selected
                // node, both in the selected tree type. SaveDlrRelationInfo writes a row there for
                // the direct parent and one for each of that parent's recorded ancestors. Choosing
                // a region two levels up therefore still matches the dealers beneath it.
                strSql.Append(@" AND EXISTS(SELECT 1
                       FROM T_MDM_ORG_RELATION X, T_MDM_ORG_RELATION_REAL Y
                      WHERE X.TREE_TYPE = @SELECTED_TREE_TYPE
                        AND X.ORG_BELONG_TYPE = '1'
                        AND Y.TREE_TYPE = @SELECTED_TREE_TYPE
                        AND Y.ORG_BELONG_TYPE = '1'
                        AND X.ORG_TREE_ID=Y.ORG_TREE_ID
                        AND Y.LINK_ID=T.DLR_ID
                        AND X.PARENT_ORG_TREE_ID = @SELECTED_TREE_NODE)");
                // SELECTED_TREE_TYPE is read without a presence test, so a caller sending
                // SELECTED_TREE_NODE must also send the tree type or the indexer throws. The same
                // type is bound to both X and Y.
                dicParam.Add("SELECTED_TREE_TYPE", dic["SELECTED_TREE_TYPE"].ToString());
                dicParam.Add("SELECTED_TREE_NODE", dic["SELECTED_TREE_NODE"].ToString());
            }
            //排序，上线状态靠前，其次按品牌代码排序
            strSql.Append(" ORDER BY T.ONLINE_FLAG DESC,T.CAR_BRAND_CODE ASC");
            //引用DBVairable类，返回DataTable
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString());
            // Each row is one dealer. Area columns suffixed 0, 1 and 2 come from tree types '0',
            // '1' and '2' of M, and are null where the dealer has no node in that tree. A dealer
            // with two nodes in one tree appears once per combination. Descending ONLINE_FLAG puts
            // '2' before '1' and '0', then brand code ascending breaks ties.
            return dt;
        }

        /// <summary>
        /// 查询某个专营店的信息并显示出来(修改)
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDealerOrg(IDictionary<string, object> dic)
        {
            //拼写查询sql语句
            StringBuilder strSql = new StringBuilder();
            // Joins the dealer to its organization row with ORG_TYPE '2', so a dealer without such
            // a row returns nothing at all. Account and employee come back null when missing or
            // not enabled, and parent and linked dealer names come back null when missing. Aliases
            // such as DLR_FLAG_STATUS, MANAGER_ACCOUNT, MANAGER_PASSWORD, ADMIN_ID, EMP_ID and
            // ORG_ID match the keys UpdateDlrOrgInfo reads, so a loaded row can be edited and
            // saved back.
            strSql.Append(@"SELECT T.DLR_ID,O.ORG_ID,
                               T.DLR_CODE,
                               T.DLR_SHORT_NAME,
                               T.certificate_flag,
                               T.CAR_BRAND_CODE,
                               T.DLR_LEVEL,
                               T.ORG_TYPE,
                               T.INIT_DATE,
                               T.DLR_STATUS AS DLR_FLAG_STATUS,
                               T.LINK_DLR_ID,
                               T.PARENT_DLR_ID,
                               R1.DLR_SHORT_NAME AS PARENT_DLR_NAME,
                               R2.DLR_SHORT_NAME AS LINK_DLR_NAME,
                               T.REGISTER_MONEY,
                               T.LINK_ADDR,
                               T.AREA_ID,
                               T.BIG_AREA_ID,
                               T.SMALL_AREA_ID,
                               T.PROVINCE_ID,
                               T.CITY_ID,
                               T.COUNTY_ID,
                               T.ORG_TYPE,
                               T.IS_ENABLE,
                               O.ADMIN_ID,
                               A.LOGIN_NAME as MANAGER_ACCOUNT,
                               A.PASSWORD as MANAGER_PASSWORD,
                               O.IS_UPDATE_ORG,
                               O.IS_UPDATE_USER,
                               O.IS_UPDATE_EMP,
                               O.IS_START_MONITOR,
                               T.ONLINE_FLAG,
                               T.ONLINE_TIME,
                               O.ADMIN_ID,
                               E.EMP_ID,
                               T.EMISSION_STANDARD,
                               E.STATION_ID AS MANAGE_ROLE,
                                T.BELONG_MODULE,
                                T.CLIMATE_STATUS，
                                T.GUNO,T.DLR_BUSS_DATE,
                                T.DLR_NAME_OLD,
                                T.DLR_EN_NAME,
                                T.COMP_NAME,
                                T.WECHAT,
                                T.REMARK,
                                T.MANAGER_NAME,
                                T.MANAGER_TEL,
                                T.DLR_RELEATION,
                                T.DLR_FULL_NAME
                          FROM T_MDM_ORG_DLR T
                         INNER JOIN T_MDM_ORG_INFO O
                            ON T.DLR_ID = O.LINK_ID AND O.ORG_TYPE='2'
                         LEFT JOIN T_MDM_ORG_ACCOUNT A
                            ON O.ADMIN_ID = A.LOGIN_ID AND A.IS_ENABLE='1'
                         LEFT JOIN T_MDM_ORG_EMPLOYEE E ON A.EMP_ID=E.EMP_ID AND  E.IS_ENABLE='1'
                         LEFT JOIN T_MDM_ORG_DLR R1 ON T.PARENT_DLR_ID=R1.DLR_ID
                         LEFT JOIN T_MDM_ORG_DLR R2 ON T.LINK_DLR_ID=R2.DLR_ID
                         WHERE T.DLR_ID = @DLR_ID");
            //声明存放参数的变量
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // DLR_ID is required: a missing key throws before the query, and an unknown ID yields
            // an empty table.
            dicParam.Add("DLR_ID", dic["DLR_ID"].ToString());
            //引用DBVairable类，返回DataTable
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }


        /// <summary>
        /// 校验专营店代码是否存在
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckDealerCode(IDictionary<string, object> dic)
        {
            // Stays 0 only if the result has no rows. COUNT(1) returns one row even when nothing
            // matches, so the normal path parses the count.
            int num = 0;
            StringBuilder strSql = new StringBuilder();
            // Both columns are upper-cased in SQL and both parameters in C#, so the comparison
            // ignores case. A dealer matches when either its code or its short name equals the
            // input, and the three excluded codes never count.
            strSql.Append(@" SELECT COUNT(1) AS NUM
                                  FROM T_MDM_ORG_DLR T
                                 WHERE T.DLR_CODE NOT IN ('PV800', 'PV4S', 'PV')
                                   AND (UPPER(T.DLR_CODE) = @DLR_CODE OR UPPER(T.DLR_SHORT_NAME) = @DLR_SHORT_NAME)");

            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // ToUpper uses the current culture, so for example 'sh01' and 'Abc' are bound as
            // 'SH01' and 'ABC'. Both keys are required, even when only one value is being checked.
            dicParam.Add("DLR_CODE", dic["DLR_CODE"].ToString().ToUpper());
            dicParam.Add("DLR_SHORT_NAME", dic["DLR_SHORT_NAME"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString());
            if (dt.Rows.Count > 0)
                num = int.Parse(dt.Rows[0]["NUM"].ToString());
            // Any value above 0 means some dealer already uses the code or the short name.
            return num;
        }

        /// <summary>
        /// 查询经销店经营品牌明细
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDealerOrg_Brand(IDictionary<string, object> dic)
        {
            //拼写查询sql语句
            StringBuilder strSql = new StringBuilder();
            // Returns only enabled brand links for the organization. UpdateDlrOrgInfo disables
            // every existing link before inserting the new set, so this reflects the last save.
            strSql.Append(@" SELECT *  FROM T_MDM_ORG_BRAND_R R WHERE R.IS_ENABLE='1' AND R.ORG_ID=@ORG_ID");
            //声明存放参数的变量
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam.Add("ORG_ID", dic["ORG_ID"].ToString());
            //引用DBVairable类，返回DataTable
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }

        /// <summary>
        /// 查询除专营店的信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDealerInfo(IDictionary<string, object> dic)
        {
            //拼写查询sql语句
            StringBuilder strSql = new StringBuilder();
            // Uses the same joins as QueryDealerOrg, but filters by organization ID instead of
            // dealer ID. It also omits the certificate, module, climate, full-name and other
            // extended dealer columns that QueryDealerOrg returns.
            strSql.Append(@"SELECT T.DLR_ID,O.ORG_ID,
                               T.DLR_CODE,
                               T.DLR_SHORT_NAME,
                               T.CAR_BRAND_CODE,
                               T.DLR_LEVEL,
                               T.ORG_TYPE,
                               T.INIT_DATE,
                               T.DLR_STATUS AS DLR_FLAG_STATUS,
                               T.LINK_DLR_ID,
                               T.PARENT_DLR_ID,
                               R1.DLR_SHORT_NAME AS PARENT_DLR_NAME,
                               R2.DLR_SHORT_NAME AS LINK_DLR_NAME,
                               T.REGISTER_MONEY,
                               T.LINK_ADDR,
                               T.AREA_ID,
                               T.BIG_AREA_ID,
                               T.SMALL_AREA_ID,
                               T.PROVINCE_ID,
                               T.CITY_ID,
                               T.COUNTY_ID,
                               T.ORG_TYPE,
                               T.IS_ENABLE,
                               O.ADMIN_ID,
                               A.LOGIN_NAME as MANAGER_ACCOUNT,
                               A.PASSWORD as MANAGER_PASSWORD,
                               O.IS_UPDATE_ORG,
                               O.IS_UPDATE_USER,
                               O.IS_UPDATE_EMP,
                               O.IS_START_MONITOR,
                               T.ONLINE_FLAG,
                               T.ONLINE_TIME,
                               O.ADMIN_ID,
                               E.EMP_ID,
                               T.EMISSION_STANDARD,
                               E.STATION_ID AS MANAGE_ROLE
                          FROM T_MDM_ORG_DLR T
                         INNER JOIN T_MDM_ORG_INFO O
                            ON T.DLR_ID = O.LINK_ID AND O.ORG_TYPE='2'
                         LEFT JOIN T_MDM_ORG_ACCOUNT A
                            ON O.ADMIN_ID = A.LOGIN_ID AND A.IS_ENABLE='1'
                         LEFT JOIN T_MDM_ORG_EMPLOYEE E ON A.EMP_ID=E.EMP_ID AND  E.IS_ENABLE='1'
                         LEFT JOIN T_MDM_ORG_DLR R1 ON T.PARENT_DLR_ID=R1.DLR_ID
                         LEFT JOIN T_MDM_ORG_DLR R2 ON T.LINK_DLR_ID=R2.DLR_ID
                         WHERE O.Org_Id = @ORG_ID");
            //声明存放参数的变量
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // ORG_ID is required. An ID whose organization row is not ORG_TYPE '2', or has no
            // matching dealer, returns an empty table.
            dicParam.Add("ORG_ID", dic["ORG_ID"].ToString());
            //引用DBVairable类，返回DataTable
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;
        }

        /// <summary>
        /// 更新专营店信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateDlrOrgInfo(IDictionary<string, object> dic, DbTransaction tran)
        {
            // Chooses between the update and insert paths for the dealer and organization rows,
            // and records whether the caller supplied a DLR_ID. The DLR_ID key must exist even for
            // a new dealer, because the PARENT_DLR_ID defaulting reads it first.
            bool isUpdate = false;
            int count = 0;
            StringBuilder sqlBuilder = new StringBuilder();
            //如果是自建，PARENT_ORG_ID=ORG_ID
            if (dic["PARENT_DLR_ID"].ToString().Trim() == "")
                dic["PARENT_DLR_ID"] = dic["DLR_ID"];
            // PARENT_ORG_ID falls back to ORG_ID when absent, blank or '-1', making the
            // organization its own parent; this requires an ORG_ID key. On the insert path the
            // value is replaced again once the new ORG_ID is generated.
            if (dic.ContainsKey("PARENT_ORG_ID"))
            {
                if (dic["PARENT_ORG_ID"].ToString().Trim() == "" || dic["PARENT_ORG_ID"].ToString().Trim() == "-1")
                    dic["PARENT_ORG_ID"] = dic["ORG_ID"];
            }
            else
            {
                dic["PARENT_ORG_ID"] = dic["ORG_ID"];
            }
            //判断是新增还是更新   
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                //更新
                isUpdate = true;
            }
            else
            {
                //新增
                isUpdate = false;
                //1.先获取生成的ID
                StringBuilder sbIDBuilder = new StringBuilder();
                // Takes the next value of mdm.seq_dlr_id through dual as the new dealer ID. The
                // call passes no transaction, and Oracle does not return sequence numbers on
                // rollback, so a failed save leaves a gap in the IDs.
                sbIDBuilder.Append("select  mdm.seq_dlr_id.nextval from dual");
                IDictionary<string, string> dicID = new Dictionary<string, string>();
                DataTable dt = DBVairable.QueryDataByVairable(sbIDBuilder.ToString(), dicID);
                // Earlier, a blank PARENT_DLR_ID was set to DLR_ID, which on this path was still
                // blank, so the parent stayed blank and the check below runs again with the new
                // ID. For example, with DLR_ID '' and PARENT_DLR_ID '', the first step leaves ''
                // and the second sets both to the sequence value, making the dealer its own
                // parent.
                dic["DLR_ID"] = dt.Rows[0][0].ToString();
                //父专营店ID为自己
                if (dic["PARENT_DLR_ID"].ToString().Trim() == "")
                    dic["PARENT_DLR_ID"] = dic["DLR_ID"];
            }

            #region 保存店经理信息
            //至少保证有店经理账户
            if (dic["EMP_ID"].ToString() == "")
            {
                // A dealer without an employee gets a new one with a GUID ID, named as the
                // dealer's administrator and coded with the dealer code. EMP_ID is written back
                // into dic before the account section copies it into the account row, so this step
                // must come first.
                dic["EMP_ID"] = StringHelper.GetGUID();
                // The listed keys are handed to DicFilterToNew to form the string parameter set.
                // EMP_NAME is added afterwards because the caller does not supply it, and USER_ID
                // fills both CREATOR and MODIFIER.
                IDictionary<string, string> newDic = dic.DicFilterToNew("EMP_ID,DLR_CODE,DLR_ID,USER_ID,MANAGE_ROLE", false);
                newDic["EMP_NAME"] = "专营店管理员";
                sqlBuilder = new StringBuilder();
                sqlBuilder.Append(@"INSERT INTO T_MDM_ORG_EMPLOYEE(EMP_ID,DLR_CODE,EMP_CODE,EMP_NAME,CREATOR,MODIFIER,DLR_ID,STATION_ID)
                            VALUES(@EMP_ID,@DLR_CODE,@DLR_CODE,@EMP_NAME,@USER_ID,@USER_ID,@DLR_ID,@MANAGE_ROLE)");
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), newDic, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (count == 0)
                {
                    // A zero return from the write aborts the save with ConcurrencyException. The
                    // transaction belongs to the caller, so the writes made before this point are
                    // settled by the caller's handling of the exception.
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // An existing employee is rewritten in place: code, name, dealer link and station
                // follow the current dealer values, so renaming the dealer code also changes
                // EMP_CODE.
                IDictionary<string, string> newDic = dic.DicFilterToNew("EMP_ID,DLR_CODE,DLR_ID,USER_ID,MANAGE_ROLE", false);
                newDic["EMP_NAME"] = "专营店管理员";
                sqlBuilder = new StringBuilder();
                sqlBuilder.Append(@"UPDATE T_MDM_ORG_EMPLOYEE T
                                   SET T.DLR_CODE        = @DLR_CODE,
                                       T.EMP_CODE          = @DLR_CODE,
                                       T.EMP_NAME          = @EMP_NAME,
                                       T.DLR_ID          = @DLR_ID,
                                       T.STATION_ID        = @MANAGE_ROLE,
                                       T.MODIFIER          = @USER_ID,
                                       T.LAST_UPDATED_DATE = systimestamp
                                 WHERE T.EMP_ID = @EMP_ID");
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), newDic, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (count == 0)
                {
                    // An EMP_ID that matches no row makes the update return zero and throws here,
                    // so a stale employee ID stops the whole save.
                    throw new ConcurrencyException();
                }
            }

            #endregion

            #region 保存专营店管理员信息
            // A blank ADMIN_ID means the dealer has no account yet. The new GUID is written back
            // into dic so the organization row saved later links to this account.
            if (dic["ADMIN_ID"].ToString() == "")
            {
                dic["ADMIN_ID"] = StringHelper.GetGUID();

                IDictionary<string, string> newDic = dic.DicFilterToNew("ADMIN_ID,MANAGER_ACCOUNT,MANAGER_PASSWORD,EMP_ID,USER_ID", false);
                sqlBuilder = new StringBuilder();
                // START_TIME is now and END_TIME is now plus 365*5 = 1825 days. USER_LEVEL and
                // USER_TYPE are fixed at '2', and the password is bound exactly as
                // MANAGER_PASSWORD arrives.
                sqlBuilder.Append(@"INSERT INTO T_MDM_ORG_ACCOUNT(LOGIN_ID,LOGIN_NAME,PASSWORD,CREATOR,MODIFIER,EMP_ID,START_TIME,END_TIME,USER_LEVEL,USER_TYPE)
                                VALUES(@ADMIN_ID,@MANAGER_ACCOUNT,@MANAGER_PASSWORD,@USER_ID,@USER_ID,@EMP_ID,systimestamp,systimestamp+365*5,'2','2')");
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), newDic, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (count == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                IDictionary<string, string> newDic = dic.DicFilterToNew("ADMIN_ID,MANAGER_ACCOUNT,MANAGER_PASSWORD,USER_ID,EMP_ID", false);
                sqlBuilder = new StringBuilder();
                // Updating an account also resets USER_LEVEL and USER_TYPE to '2' and relinks
                // EMP_ID, but leaves START_TIME and END_TIME unchanged.
                sqlBuilder.Append(@"UPDATE T_MDM_ORG_ACCOUNT T
                                   SET T.LOGIN_NAME        = @MANAGER_ACCOUNT,
                                       T.PASSWORD          = @MANAGER_PASSWORD,
                                       T.MODIFIER          = @USER_ID,
                                       T.EMP_ID            = @EMP_ID,
                                       T.USER_LEVEL='2',
                                       T.USER_TYPE='2',
                                       T.LAST_UPDATED_DATE = systimestamp
                                 WHERE T.LOGIN_ID = @ADMIN_ID");
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), newDic, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (count == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            #endregion

            #region 保存专营店信息
            if (isUpdate)
            {
                IDictionary<string, string> dic1 = dic.DicFilterToNew(@"DLR_ID,DLR_CODE,DLR_SHORT_NAME,PARENT_DLR_ID,REGISTER_MONEY,DLR_LEVEL,LINK_ADDR,
                AREA_ID,BIG_AREA_ID,SMALL_AREA_ID,PROVINCE_ID,CITY_ID,COUNTY_ID,ONLINE_TIME,ONLINE_FLAG,IS_ENABLE,CAR_BRAND_CODE,ORG_TYPE,DLR_FLAG_STATUS,
                LINK_DLR_ID,USER_ID,EMISSION_STANDARD,BELONG_MODULE,CLIMATE_STATUS,CERTIFICATE_FLAG,GUNO,DLR_NAME_OLD,DLR_BUSS_DATE,DLR_EN_NAME,DLR_FULL_NAME", false);

                // DLR_SORT is derived from ORG_TYPE by DECODE: '1' gives '0', '2' and '9' give
                // '1', '7' gives '2', and any other type gives an empty value. pv_comp_code is
                // '4000' only for ORG_TYPE '1'. ONLINE_TIME must be text in YYYY-MM-DD and
                // DLR_BUSS_DATE in YYYY-MM-DD hh24:mi, or TO_DATE fails and the save stops.
                sqlBuilder = new StringBuilder();
                //专营店类型ORG_TYPE代码为工作台专营店类型代码
                sqlBuilder.Append(@"UPDATE T_MDM_ORG_DLR T
                               SET T.DLR_CODE        = @DLR_CODE,
                                   T.DLR_SHORT_NAME  = @DLR_SHORT_NAME,
                                   T.DLR_FULL_NAME   = @DLR_FULL_NAME,
                                   T.PARENT_DLR_ID   = @PARENT_DLR_ID,
                                   T.REGISTER_MONEY  = @REGISTER_MONEY,
                                   T.DLR_LEVEL       = @DLR_LEVEL,
                                   T.LINK_ADDR       = @LINK_ADDR,
                                   T.PROVINCE_ID     = @PROVINCE_ID,
                                   T.CITY_ID         = @CITY_ID,
                                   T.COUNTY_ID       = @COUNTY_ID,
                                   T.ONLINE_TIME       = TO_DATE(@ONLINE_TIME, 'YYYY-MM-DD'),
                                   T.ONLINE_FLAG     = @ONLINE_FLAG,
                                   T.CAR_BRAND_CODE  = @CAR_BRAND_CODE,
                                   T.ORG_TYPE        = @ORG_TYPE,
                                   T.DLR_SORT        = DECODE(@ORG_TYPE,'1','0','2','1','9','1','7','2',''),
                                   T.DLR_STATUS = @DLR_FLAG_STATUS,
                                   T.LINK_DLR_ID     = @LINK_DLR_ID,
                                   T.LAST_UPDATED_DATE = systimestamp,
                                   T.MODIFIER        = @USER_ID,
                                   T.IS_ENABLE       = @IS_ENABLE,
                                   T.EMISSION_STANDARD=@EMISSION_STANDARD,
                                   T.BELONG_MODULE=@BELONG_MODULE,
                                   T.CLIMATE_STATUS=@CLIMATE_STATUS,
                                   T.CERTIFICATE_FLAG=@CERTIFICATE_FLAG，
                                   T.GUNO=@GUNO,
                                   T.DLR_NAME_OLD=@DLR_NAME_OLD,
                                   T.DLR_BUSS_DATE= TO_DATE(@DLR_BUSS_DATE, 'YYYY-MM-DD hh24:mi'),
                                   T.DLR_EN_NAME=@DLR_EN_NAME,
                                   T.pv_comp_code=DECODE(@ORG_TYPE,'1','4000','')
                             WHERE T.DLR_ID = @DLR_ID");

                //更新专营店信息
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), dic1, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // No row with this DLR_ID throws here, so an update for a missing dealer stops
                // before the organization row is touched.
                if (count == 0)
                {
                    throw new ConcurrencyException();
                }

                //更新组织机构信息
                IDictionary<string, string> dic2 = dic.DicFilterToNew(@"DLR_CODE,DLR_SHORT_NAME,PARENT_ORG_ID,CAR_BRAND_CODE,USER_ID,IS_ENABLE,DLR_ID,
                ADMIN_ID,IS_UPDATE_ORG,IS_UPDATE_USER,IS_UPDATE_EMP,IS_START_MONITOR,ORG_ID", false);
                // The organization row is keyed by ORG_ID, so the update path needs the ORG_ID
                // loaded with the dealer. It resets ORG_TYPE to '2' and LINK_ID to the dealer,
                // which keeps the row visible to the ORG_TYPE '2' join in QueryDealerOrg and
                // QueryDealerInfo.
                sqlBuilder = new StringBuilder();
                //更新专营店的机构树
                sqlBuilder.Append(@"UPDATE T_MDM_ORG_INFO T
                               SET T.ORG_CODE          = @DLR_CODE,
                                   T.ORG_NAME          = @DLR_SHORT_NAME,
                                   T.ORG_TYPE          = '2',
                                   T.PARENT_ORG_ID     = @PARENT_ORG_ID,
                                   T.CAR_BRAND_CODE    = @CAR_BRAND_CODE,
                                   T.LAST_UPDATED_DATE = systimestamp,
                                   T.MODIFIER          = @USER_ID,
                                   T.IS_ENABLE         = @IS_ENABLE,
                                   T.ADMIN_ID   = @ADMIN_ID,
                                   T.IS_UPDATE_ORG     = @IS_UPDATE_ORG,
                                   T.IS_UPDATE_USER    = @IS_UPDATE_USER,
                                   T.IS_UPDATE_EMP     = @IS_UPDATE_EMP,
                                   T.IS_START_MONITOR  = @IS_START_MONITOR,
                                   T.LINK_ID=@DLR_ID
                             WHERE T.ORG_ID = @ORG_ID");
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), dic2, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (count == 0)
                {
                    // Zero here means the ORG_ID sent with the dealer matched no organization row;
                    // the dealer row above was already written in the same transaction.
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // On the insert path, DLR_FULL_NAME is listed among the keys and COMP_TYPE is
                // fixed to 'D', the value QueryDealerList filters on.
                IDictionary<string, string> dic1 = dic.DicFilterToNew(@"DLR_ID,DLR_CODE,DLR_SHORT_NAME,DLR_FULL_NAME,PARENT_DLR_ID,REGISTER_MONEY,DLR_LEVEL,LINK_ADDR,
                AREA_ID,BIG_AREA_ID,SMALL_AREA_ID,PROVINCE_ID,CITY_ID,COUNTY_ID,ONLINE_TIME,ONLINE_FLAG,IS_ENABLE,CAR_BRAND_CODE,ORG_TYPE,DLR_FLAG_STATUS,
                LINK_DLR_ID,USER_ID,EMISSION_STANDARD,BELONG_MODULE,CLIMATE_STATUS,CERTIFICATE_FLAG,GUNO,DLR_NAME_OLD,DLR_BUSS_DATE,DLR_EN_NAME", false);

                // NET_ID comes from sequence MDM.SEQ_MDM_ORG_DLR_NETID_ID, and the six V_, P_, S_,
                // UC_, AI_ and CAP_ code columns all start as the dealer code. DLR_SORT uses the
                // same ORG_TYPE mapping as the update, but pv_comp_code is not set here.
                sqlBuilder = new StringBuilder();
                //专营店类型ORG_TYPE代码为工作台专营店类型代码
                sqlBuilder.Append(@"INSERT INTO T_MDM_ORG_DLR
                  (DLR_ID, DLR_CODE,DLR_SHORT_NAME,DLR_FULL_NAME,COMP_TYPE,PARENT_DLR_ID,REGISTER_MONEY,DLR_LEVEL,
                   LINK_ADDR,PROVINCE_ID,CITY_ID,COUNTY_ID,ONLINE_TIME,ONLINE_FLAG,DLR_STATUS,
                   CAR_BRAND_CODE,ORG_TYPE,LINK_DLR_ID,CREATOR,MODIFIER,IS_ENABLE,NET_ID,V_DLR_CODE,P_DLR_CODE,S_DLR_CODE,UC_DLR_CODE,AI_DLR_CODE,CAP_DLR_CODE,EMISSION_STANDARD,BELONG_MODULE,CLIMATE_STATUS,DLR_SORT,CERTIFICATE_FLAG,GUNO,DLR_NAME_OLD,DLR_BUSS_DATE,DLR_EN_NAME)
                VALUES
                  (@DLR_ID, @DLR_CODE,@DLR_SHORT_NAME,@DLR_FULL_NAME,'D',@PARENT_DLR_ID,@REGISTER_MONEY,@DLR_LEVEL,
                   @LINK_ADDR,@PROVINCE_ID,@CITY_ID,@COUNTY_ID,TO_DATE(@ONLINE_TIME,'YYYY-MM-DD'),@ONLINE_FLAG,@DLR_FLAG_STATUS,
                   @CAR_BRAND_CODE,@ORG_TYPE,@LINK_DLR_ID,@USER_ID,@USER_ID,@IS_ENABLE,MDM.SEQ_MDM_ORG_DLR_NETID_ID.NEXTVAL,@DLR_CODE,@DLR_CODE,@DLR_CODE,@DLR_CODE,@DLR_CODE,@DLR_CODE,@EMISSION_STANDARD,@BELONG_MODULE,@CLIMATE_STATUS,DECODE(@ORG_TYPE,'1','0','2','1','9','1','7','2',''),@CERTIFICATE_FLAG,@GUNO,@DLR_NAME_OLD,TO_DATE(@DLR_BUSS_DATE,'YYYY-MM-DD hh24:mi'),@DLR_EN_NAME)");

                //新增专营店信息
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), dic1, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (count == 0)
                {
                    throw new ConcurrencyException();
                }

                //20150415 生成专营店管理员的组织机构
                dic["ORG_ID"] = StringHelper.GetGUID();
                // The new organization becomes its own parent, overriding the PARENT_ORG_ID
                // defaulted at the start, so any parent the caller sent is ignored on insert.
                // ORG_ID is written into dic so the brand section below links to this
                // organization.
                dic["PARENT_ORG_ID"] = dic["ORG_ID"];
                //插入组织机构信息
                IDictionary<string, string> dic2 = dic.DicFilterToNew(@"DLR_CODE,DLR_SHORT_NAME,PARENT_ORG_ID,CAR_BRAND_CODE,USER_ID,IS_ENABLE,DLR_ID,
                ADMIN_ID,IS_UPDATE_ORG,IS_UPDATE_USER,IS_UPDATE_EMP,IS_START_MONITOR,ORG_ID", false);
                sqlBuilder = new StringBuilder();
                // ADMIN_ID here is the account saved above, so the new organization row points at
                // the dealer's administrator account.
                sqlBuilder.Append(@"INSERT INTO T_MDM_ORG_INFO
                  (ORG_ID,ORG_CODE,ORG_NAME,PARENT_ORG_ID,CAR_BRAND_CODE,CREATOR,MODIFIER,IS_ENABLE,ORG_TYPE,LINK_ID,
                  ADMIN_ID,IS_UPDATE_ORG,IS_UPDATE_USER,IS_UPDATE_EMP,IS_START_MONITOR)
                   VALUES
                   (@ORG_ID,@DLR_CODE,@DLR_SHORT_NAME,@PARENT_ORG_ID,@CAR_BRAND_CODE,@USER_ID,@USER_ID,@IS_ENABLE,'2',@DLR_ID,
                  @ADMIN_ID,@IS_UPDATE_ORG,@IS_UPDATE_USER,@IS_UPDATE_EMP,@IS_START_MONITOR)");
                count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), dic2, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (count == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            #endregion


            #region 保存专营店经营品牌
            sqlBuilder = new StringBuilder();
            // Every existing link for the organization is disabled rather than deleted, then the
            // current lists are inserted as new enabled rows. QueryDealerOrg_Brand reads only
            // enabled rows, so the old set drops out of view.
            sqlBuilder.Append(@"UPDATE T_MDM_ORG_BRAND_R R SET R.IS_ENABLE='0' WHERE R.ORG_ID=@ORG_ID");
            IDictionary<string, string> dicBrand = new Dictionary<string, string>();
            dicBrand["ORG_ID"] = dic["ORG_ID"].ToString();
            // This count is not checked, because an organization with no links yet updates zero
            // rows.
            count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), dicBrand, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            //插入经营品牌
            if (dic.ContainsKey("BRAND_R_VE") && dic.ContainsKey("BRAND_R_SE"))
            {
                // Both keys must be present for any link to be written; with only one, all links
                // stay disabled. The values must be List<string> instances or the cast throws
                // InvalidCastException, and empty lists insert nothing.
                IList<string> brandRelaVEList = (List<string>)dic["BRAND_R_VE"];
                IList<string> brandRelaSEList = (List<string>)dic["BRAND_R_SE"];
                for (int i = 0; i < brandRelaVEList.Count; i++)
                {
                    IDictionary<string, string> dic4 = new Dictionary<string, string>();
                    dic4["ORG_ID"] = dic["ORG_ID"].ToString();
                    // Brands from BRAND_R_VE are stored with RELATION_TYPE '0' and those from
                    // BRAND_R_SE with '1', so a brand code in both lists gets one row of each
                    // type.
                    dic4["RELATION_TYPE"] = "0";
                    dic4["CAR_BRAND_CODE"] = brandRelaVEList[i];
                    dic4["USER_ID"] = dic["USER_ID"].ToString();
                    sqlBuilder = new StringBuilder();
                    sqlBuilder.Append(@"INSERT INTO T_MDM_ORG_BRAND_R
                    (RELATION_ID,ORG_ID,RELATION_TYPE,CAR_BRAND_CODE,CREATOR,MODIFIER)
                      VALUES
                    (SYS_GUID(),@ORG_ID,@RELATION_TYPE,@CAR_BRAND_CODE,@USER_ID,@USER_ID)");
                    // Each row gets a database-generated SYS_GUID key, so a code repeated within
                    // one list produces duplicate enabled rows.
                    count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), dic4, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    if (count == 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
                for (int i = 0; i < brandRelaSEList.Count; i++)
                {
                    IDictionary<string, string> dic4 = new Dictionary<string, string>();
                    dic4["ORG_ID"] = dic["ORG_ID"].ToString();
                    dic4["RELATION_TYPE"] = "1";
                    dic4["CAR_BRAND_CODE"] = brandRelaSEList[i];
                    dic4["USER_ID"] = dic["USER_ID"].ToString();
                    sqlBuilder = new StringBuilder();
                    sqlBuilder.Append(@"INSERT INTO T_MDM_ORG_BRAND_R
                    (RELATION_ID,ORG_ID,RELATION_TYPE,CAR_BRAND_CODE,CREATOR,MODIFIER)
                      VALUES
                    (SYS_GUID(),@ORG_ID,@RELATION_TYPE,@CAR_BRAND_CODE,@USER_ID,@USER_ID)");
                    count = DBVairable.UpdateDataByVairableWithTrans(sqlBuilder.ToString(), dic4, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    if (count == 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
            }
            #endregion


            #region 更新网络结构内容
            // Tree placement runs last, after DLR_ID is final, so a new dealer is linked by its
            // sequence ID. Each non-empty tree key places the dealer in one tree, and any of them
            // needs COMPANY_ID, DLR_SHORT_NAME and DLR_CODE in dic.
            if (dic.ContainsKey("TREEORGID_XZ") && dic["TREEORGID_XZ"].ToString() != string.Empty)
            {
                //组织后台专营店中转树内容
                SaveDlrRelationInfo(dic["DLR_SHORT_NAME"].ToString(), dic["DLR_CODE"].ToString(),
                    "0", dic["COMPANY_ID"].ToString(), dic["TREEORGID_XZ"].ToString(), dic["DLR_ID"].ToString(), tran);
            }
            if (dic.ContainsKey("TREEORGID_SALSE") && dic["TREEORGID_SALSE"].ToString() != string.Empty)
            {
                //组织销售专营店网络结构内容
                SaveDlrRelationInfo(dic["DLR_SHORT_NAME"].ToString(), dic["DLR_CODE"].ToString(),
                    "1", dic["COMPANY_ID"].ToString(), dic["TREEORGID_SALSE"].ToString(), dic["DLR_ID"].ToString(), tran);
            }
            if (dic.ContainsKey("TREEORGID_SERVE") && dic["TREEORGID_SERVE"].ToString() != string.Empty)
            {
                //组织售后专营店网络结构
                SaveDlrRelationInfo(dic["DLR_SHORT_NAME"].ToString(), dic["DLR_CODE"].ToString(),
                    "2", dic["COMPANY_ID"].ToString(), dic["TREEORGID_SERVE"].ToString(), dic["DLR_ID"].ToString(), tran);
            }
            // Each call is independent, so a dealer can be placed in any subset of the four trees.
            // A tree whose key is absent or empty keeps its current placement.
            if (dic.ContainsKey("TREEORGID_GROUP") && dic["TREEORGID_GROUP"].ToString() != string.Empty)
            {
                //20150428 组织集团专营店网络结构
                SaveDlrRelationInfo(dic["DLR_SHORT_NAME"].ToString(), dic["DLR_CODE"].ToString(),
                    "3", dic["COMPANY_ID"].ToString(), dic["TREEORGID_GROUP"].ToString(), dic["DLR_ID"].ToString(), tran);
            }
            #endregion
        }

        /// <summary>
        /// 保存网络结构信息
        /// </summary>
        /// <param name="orgName">专营店名称</param>
        /// <param name="orgCode">专营店编码</param>
        /// <param name="treeType">树类别：后台0 销售1 售后2 集团3</param>
        /// <param name="companyID">公司HOST以及企业CD等CA公司</param>
        /// <param name="parentTreeID">父树ID</param>
        /// <param name="dlrID">专营店ID</param>
        /// <param name="tran"></param>
        private void SaveDlrRelationInfo(string orgName, string orgCode, string treeType, string companyID, string parentTreeID, string dlrID, DbTransaction tran)
        {
            // Looks up the dealer's existing node in this tree type for this company. If more than
            // one row matches, only the first is used.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.org_tree_id from t_mdm_org_relation_real t where t.tree_type=:TREE_TYPE and t.COMPANYID=:COMAPNAYID 
                           and T.LINK_ID = :DLR_ID");
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic["TREE_TYPE"] = treeType;
            dic["COMAPNAYID"] = companyID;
            dic["DLR_ID"] = dlrID;
            DataTable dt = DBVairable.QueryDataByVairable(strSql.ToString(), dic);
            string orgTreeID;
            int count;
            // For an existing node, the node is moved under parentTreeID and its ancestor rows are
            // rebuilt. For a new node, a relation_real row is created first, then the same
            // ancestor rows are built. Neither branch checks counts, since an insert can
            // legitimately add zero rows.
            if (dt.Rows.Count > 0)
            {
                orgTreeID = dt.Rows[0][0].ToString();
                //如果专营店已经存在，重新匹配父节点
                strSql.Clear();
                // The parent is changed before the rebuild because both inserts below read
                // t1.parent_org_tree_id. Doing it later would copy the old parent's ancestors.
                strSql.Append(@"update t_mdm_org_relation_real t set t.PARENT_ORG_TREE_ID=:PARENT_TREE_ID
                               where t.org_tree_id=:ORG_TREE_ID");
                dic.Clear();
                dic["ORG_TREE_ID"] = orgTreeID;
                dic["PARENT_TREE_ID"] = parentTreeID;
                // Passing null as the third argument writes without a UNIQUE_FLAG value, still
                // inside the dealer save's transaction.
                count = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dic, null, tran);

                strSql.Clear();
                dic.Clear();
                dic["ORG_TREE_ID"] = orgTreeID;
                // All ancestor rows for the node are deleted first, so none from the old position
                // remain alongside the new ones.
                strSql.Append(@"delete from t_mdm_org_relation t where t.org_tree_id=:ORG_TREE_ID ");
                count = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dic, null, tran);
                //新增专营店和专营店父节点
                strSql.Clear();
                // Copies the parent's own ancestor rows onto this node. If parent P has rows to G1
                // and G2, the node gets rows to G1 and G2 with P's PARENT_ORG_TYPE values. The
                // is-not-null test makes the left join act as a match, so a parent with no rows
                // adds nothing.
                strSql.Append(@"INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                           SELECT t1.org_tree_id,t2.parent_org_tree_id,t1.tree_type as tree_type,1 as ORG_BELONG_TYPE,t2.parent_org_type,1 as CREATOR,
                           1 as MODIFIER,sys_guid() as RELATION_PK_ID,t1.companyid
                           from t_mdm_org_relation_real T1 left join  T_MDM_ORG_RELATION t2 on t1.parent_org_tree_id=t2.org_tree_id
                           where t2.org_tree_id is not null and t1.org_tree_id=:ORG_TREE_ID");
                count = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dic, null, tran);
                strSql.Clear();
                // Adds the direct-parent row with PARENT_ORG_TYPE 5. Together with the copy above,
                // the node in that example ends with three rows: G1, G2 and P.
                strSql.Append(@" INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                            SELECT t1.org_tree_id,t1.parent_org_tree_id, t1.tree_type AS TREE_TYPE, 1 AS ORG_BELONG_TYPE,
                               5 AS PARENT_ORG_TYPE, '1' AS CREATOR,'1' AS MODIFIER,sys_guid() AS RELATION_PK_ID,t1.COMPANYID
                          FROM t_mdm_org_relation_real t1 WHERE  t1.org_tree_id=:ORG_TREE_ID");
                count = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dic, null, tran);
            }
            else
            {
                //如果关系树中间表没有该专营店
                orgTreeID = StringHelper.GetGUID();
                strSql.Clear();
                // The new node gets a GUID tree ID and ORG_BELONG_TYPE 1, the type
                // QueryDealerList's M keeps. LINK_ID is set to the dealer, so later lookups by
                // DLR_ID find it.
                strSql.Append(@"INSERT INTO t_Mdm_Org_Relation_Real
                              (Org_Real_Id,Org_Tree_Id,Parent_Org_Tree_Id,Org_Name,Org_Code,Tree_Type,Org_Belong_Type,Creator,Modifier,LINK_ID,COMPANYID)
                               values (sys_guid(),:ORG_TREE_ID,:PARENT_ORG_TREE_ID,:ORG_NAME,:ORG_CODE,:TREE_TYPE,1,'1','1',:DLR_ID,:COMPANYID)");
                dic.Clear();
                dic["TREE_TYPE"] = treeType;
                dic["COMPANYID"] = companyID;
                dic["ORG_TREE_ID"] = orgTreeID;
                dic["PARENT_ORG_TREE_ID"] = parentTreeID;
                dic["DLR_ID"] = dlrID;
                dic["ORG_CODE"] = orgCode;
                dic["ORG_NAME"] = orgName;
                count = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dic, null, tran);
                //新增专营店和专营店父节点
                strSql.Clear();
                dic.Clear();
                dic["ORG_TREE_ID"] = orgTreeID;
                // Runs the same two-step ancestor build as the existing-node branch, after the
                // relation_real insert so the node row exists for t1 to read. These rows feed the
                // SELECTED_TREE_NODE filter and the area queries.
                strSql.Append(@"INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                           SELECT t1.org_tree_id,t2.parent_org_tree_id,t1.tree_type as tree_type,1 as ORG_BELONG_TYPE,t2.parent_org_type,1 as CREATOR,
                           1 as MODIFIER,sys_guid() as RELATION_PK_ID,t1.companyid
                           from t_mdm_org_relation_real T1 left join  T_MDM_ORG_RELATION t2 on t1.parent_org_tree_id=t2.org_tree_id
                           where t2.org_tree_id is not null and t1.org_tree_id=:ORG_TREE_ID");
                count = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dic, null, tran);
                strSql.Clear();
                strSql.Append(@" INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                            SELECT t1.org_tree_id,t1.parent_org_tree_id, t1.tree_type AS TREE_TYPE, 1 AS ORG_BELONG_TYPE,
                               5 AS PARENT_ORG_TYPE, '1' AS CREATOR,'1' AS MODIFIER,sys_guid() AS RELATION_PK_ID,t1.COMPANYID
                          FROM t_mdm_org_relation_real t1 WHERE  t1.org_tree_id=:ORG_TREE_ID");
                count = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dic, null, tran);
            }
        }

        /// <summary>
        /// 查询经销店信息、打印功能
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDealerForPrint(IDictionary<string, string> dicParam)
        {
            // Built through SqlQueryParser rather than DBVairable. WHERE 1 = 1 lets the DLR_ID
            // fragment, which starts with AND, attach to the fixed text; that fragment is
            // registered against the DLR_ID key with a CHAR type.
            SqlQueryParser parser = new SqlQueryParser();
            //拼写查询sql语句
            parser.Sql(@"SELECT T.DLR_ID, /*专营店ID*/
                        T.DLR_CODE, /*专营店编码*/
                        T.DLR_SHORT_NAME, /*专营店简称*/
                        T.DLR_FULL_NAME, /*专营店全称*/
                        T.CAR_BRAND_CODE, /*专营店品牌*/
                        T.SERVICE_TEL, /*售后电话*/
                        T.SERVICE_FAX, /*售后传真*/
                        T.SALE_TEL, /*销售电话*/
                        T.SALE_FAX, /*销售传真*/
                        T.LINK_ADDR, /*联系地址*/
                        T.MANAGER_NAME, /*店长*/
                        T.LEGAL_PERSON /*法人*/
                    FROM T_MDM_ORG_DLR T
                    WHERE 1 = 1")
                .Sql("DLR_ID", " AND T.DLR_ID = @DLR_ID", DbDataType.CHAR);
            // Parameters come straight from the caller's string dictionary, and no UNIQUE_FLAG
            // entry is read.
            DataTable dt = parser.Query(dicParam, null);
            return dt;
        }

        /// <summary>
        /// 获取指定专营店所属的片区、大区、小区
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable GetDealerAreaInfo(IDictionary<string, object> dicParam)
        {
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // For each node of the dealer in this company, joins its ancestor rows in
            // T_MDM_ORG_RELATION back to T_MDM_ORG_RELATION_REAL and folds them into one row per
            // node. max(decode(...)) keeps only the value from the ancestor whose org_belong_type
            // matches: '7' for brand name, '6' for zone, '4' for big area and '5' for small area.
            // If two ancestors share a type, max keeps the larger string. A node with no ancestor
            // rows still returns, with these columns null.
            strSql.Append(@"select t.org_tree_id,max(t.org_name) as org_name,max(t.tree_type) as tree_type,
                            max(t.parent_org_tree_id) as parentTreeID,
                            max(decode(t2.org_belong_type,'7',t2.org_name)) as brand, 
                            max(decode(t2.org_belong_type,'6',t2.org_tree_id)) as zoneID,
                            max(decode(t2.org_belong_type,'6',t2.org_name)) as zoneName,
                            max(decode(t2.org_belong_type,'4',t2.org_tree_id)) as bigAreaID,
                            max(decode(t2.org_belong_type,'4',t2.org_name)) as bigAreaName,
                            max(decode(t2.org_belong_type,'5',t2.org_tree_id)) as smallAreaID,
                            max(decode(t2.org_belong_type,'5',t2.org_name)) as smallAreaName
                             from mdm.t_mdm_org_relation_real t 
                            left join t_mdm_org_relation t1 on t.org_tree_id=t1.org_tree_id
                            left join t_mdm_org_relation_real t2 on t1.parent_org_tree_id=t2.org_tree_id
                            where t.link_id=:DLR_ID and t.companyid=:COMPANY_ID
                            group by t.org_tree_id");
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // Both DLR_ID and COMPANY_ID are required. The result has one row per tree the dealer
            // is placed in for that company, and tree_type tells them apart.
            dic["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dic["COMPANY_ID"] = dicParam["COMPANY_ID"].ToString();
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), dic);
            return dt;
        }

        /// <summary>
        /// 更新专营店的SERVICE_INFO表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int UpdateDlrInfo(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // The trailing arguments name the four dictionary keys the statement binds.
            // LAST_UPDATED_DATE and UPDATE_CONTROL_ID are refreshed by the database on every call,
            // the latter with a new SYS_GUID.
            int count = SqlQueryParser.Update(@" UPDATE T_MDM_ORG_DLR_SERVICE_INFO T SET
               T.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
               T.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
               T.CAR_LICENSE_FIRSTSECT = @CAR_LICENSE_FIRSTSECT,
               T.IS_SENDFINISHSMS = @IS_SENDFINISHSMS,
                T.MODIFIER = @USER_ID
               WHERE T.DLR_ID = @DLR_ID", dicParam, tran, "CAR_LICENSE_FIRSTSECT", "IS_SENDFINISHSMS", "USER_ID", "DLR_ID");
            // The count from SqlQueryParser.Update is returned without any check, so the caller
            // decides what a zero means. This method never creates a missing service row.
            return count;
        }

        /// <summary>
        /// 查询SERVICE_INFO表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable GetSERVICE_INFO(IDictionary<string, object> dicParam)
        {
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // Reads back the two settings UpdateDlrInfo writes; a dealer without a service row
            // yields an empty table.
            strSql.Append(@" select t.CAR_LICENSE_FIRSTSECT, t.IS_SENDFINISHSMS from MDM.T_MDM_ORG_DLR_SERVICE_INFO t where t.dlr_id=@DLR_ID");
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), dic);
            return dt;
        }


        /// <summary>
        /// 获取指定专营店所属的片区、大区、小区
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable GetDlrAreaInfo(IDictionary<string, object> dicParam)
        {
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // Applies the same pivot as GetDealerAreaInfo but without the company filter. A dealer
            // placed in trees of several companies returns one row per node across all of them, so
            // tree_type alone no longer tells rows apart.
            strSql.Append(@" select t.org_tree_id,max(t.org_name) as org_name,max(t.tree_type) as tree_type,
                            max(t.parent_org_tree_id) as parentTreeID,
                            max(decode(t2.org_belong_type,'7',t2.org_name)) as brand, 
                            max(decode(t2.org_belong_type,'6',t2.org_tree_id)) as zoneID,
                            max(decode(t2.org_belong_type,'6',t2.org_name)) as zoneName,
                            max(decode(t2.org_belong_type,'4',t2.org_tree_id)) as bigAreaID,
                            max(decode(t2.org_belong_type,'4',t2.org_name)) as bigAreaName,
                            max(decode(t2.org_belong_type,'5',t2.org_tree_id)) as smallAreaID,
                            max(decode(t2.org_belong_type,'5',t2.org_name)) as smallAreaName
                             from mdm.t_mdm_org_relation_real t 
                            left join t_mdm_org_relation t1 on t.org_tree_id=t1.org_tree_id
                            left join t_mdm_org_relation_real t2 on t1.parent_org_tree_id=t2.org_tree_id
                            where t.link_id=@DLR_ID
                            group by t.org_tree_id");
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // Only DLR_ID is read; any COMPANY_ID in the dictionary is ignored.
            dic["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), dic);
            return dt;
        }
    }
}
