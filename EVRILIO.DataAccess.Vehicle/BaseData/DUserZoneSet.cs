/*
 * Stores which sales areas each user may work with per car brand, in T_VE_DB_ZONE_USER_SET. Two
 * queries build the same grouped listing, one paged and one returning the whole table. Each
 * listing has one row per enabled user and assigned brand, with the user's areas folded into
 * comma-separated strings. UpdateUserZoneSet replaces a user's areas for one brand inside the
 * caller's transaction. It asks ExistUserZoneSet whether old rows exist, deletes them, then
 * inserts one row per requested area.
 */
using System;
using System.Collections.Generic;

using EVRILIO.Tools;

using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// QueryUserZoneSet and QueryUserZoneSetAll carry the same SQL and filters and differ only in
    /// ROWNUM and paging. Both must be edited together for the two listings to stay alike.
    /// </summary>
    public class DUserZoneSet
    {
        /// <summary>
        /// 用户查询条件
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryUserZoneSet(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Only employees of enabled dealers with COMP_TYPE 'P' appear, once per enabled brand
            // they hold. The LEFT JOINs keep users with no areas, whose aggregated columns then
            // come back null. WM_CONCAT joins each group's values with commas, giving AREA_IDS
            // such as '12,3'. The union adds an area with AREA_ID '1' for every brand, so a stored
            // area '1' still resolves to a name.
            sqlParser.Sql(@"SELECT USER_ID,
                               EMP_NAME,
                               LOGIN_NAME,
                               CAR_BRAND_CODE,
                               CAR_BRAND_CN,
                               AREA_IDS,
                               AREA_NAMES,
                               USERZONE_SET_ID
                          FROM (SELECT A.LOGIN_ID AS USER_ID, /*用户ID*/
                                       A.LOGIN_NAME, /*登录名*/
                                       B.EMP_NAME, /*用户姓名*/                                       
                                       BR.CAR_BRAND_CODE,
                                       BR.CAR_BRAND_CN,
                                       WMSYS.WM_CONCAT(DD.AREA_ID) AS AREA_IDS, /* 专营店ID*/
                                       WMSYS.WM_CONCAT(DD.AREA_NAME) AS AREA_NAMES, /*专营店*/
                                       WMSYS.WM_CONCAT(C.ZONE_USER_SET_ID) AS USERZONE_SET_ID
                                  FROM T_MDM_ORG_ACCOUNT A
                                 INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_ORG_DLR BB ON BB.DLR_ID = B.DLR_ID
                                   AND BB.IS_ENABLE = '1'
                                   AND BB.COMP_TYPE='P'  
                                 INNER JOIN T_MDM_ORG_EMPLOYEE_BR EBR ON B.EMP_ID = EBR.EMP_ID
                                                                     AND EBR.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_CAR_BRAND BR ON EBR.CAR_BRAND_CODE =
                                                                  BR.CAR_BRAND_CODE
                                                              AND BR.IS_ENABLE = '1'
                                  LEFT JOIN T_VE_DB_ZONE_USER_SET C ON A.LOGIN_ID = C.USER_ID
                                                                   AND C.IS_ENABLE = '1'
                                                                   AND EBR.CAR_BRAND_CODE =
                                                                       C.CAR_BRAND_CODE
                                  LEFT JOIN (SELECT * FROM V_CYVATRA_VE_AREA_BRAND
union all
select '1'as AREA_ID ,'全部' as AREA_NAME ,CAR_BRAND_CODE,'HOST' COMPANYID FROM T_MDM_CAR_BRAND 
) DD ON C.AREA_ID = DD.AREA_ID
                                                                  AND EBR.CAR_BRAND_CODE =
                                                                      DD.CAR_BRAND_CODE
                                 WHERE 1 = 1
                        ");
            // Brand and name filters must be added before GROUP BY because they refer to
            // inner-query columns. The AREA_ID filter comes after GROUP BY because it tests the
            // aggregated AREA_IDS.
            sqlParser.Sql("CAR_BRAND_CODE", @"           AND EBR.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VARCHAR);

            sqlParser.Like("EMP_NAME", @"           AND B.EMP_NAME LIKE @EMP_NAME", PercentSignStyle.Middle);
            sqlParser.Sql(@"         GROUP BY A.LOGIN_ID,
                                          B.EMP_NAME,
                                          A.LOGIN_NAME,
                                          BR.CAR_BRAND_CODE,
                                          BR.CAR_BRAND_CN)
                         WHERE 1 = 1
                        ");
            
            // Each requested area is matched as a whole element. Wrapping both sides in commas
            // turns AREA_IDS '12,3' into ',12,3,', where ',3,' is found but ',1,' is not, so ID 1
            // does not match 12. Several IDs are joined with OR, and single quotes are doubled
            // before they enter the SQL.
            if (dicParam.ContainsKey("AREA_ID") && !string.IsNullOrEmpty( dicParam["AREA_ID"].ToString()))
            {
                string[] list = dicParam["AREA_ID"].ToString().Split(',');
                sqlParser.Sql(@"AND (");
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        // The first term has no leading "or", so the text reads AND (term or term
                        // ...).
                        sqlParser.Sql(string.Format(@"instr(',' || rtrim(AREA_IDS) || ',', ','||'{0}'||',') >= 1", list[i].Replace("'", "''")));
                    }
                    else
                    {
                        sqlParser.Sql(string.Format(@"or instr(',' || rtrim(AREA_IDS) || ',', ','||'{0}'||',') >= 1", list[i].Replace("'", "''")));
                    }
                }
                sqlParser.Sql(@")");
            }

            // Paging is left to QueryPage, which receives the same dictionary as the filters.
            return sqlParser.QueryPage(dicParam);
        }
        /// <summary>
        /// 导出查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryUserZoneSetAll(IDictionary<string, string> dicParam)
        {
            // This is the same SQL as QueryUserZoneSet plus ROWNUM. It runs unpaged, so every
            // matching row comes back in one DataTable.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT ROWNUM, USER_ID,
                               EMP_NAME,
                               LOGIN_NAME,
                               CAR_BRAND_CODE,
                               CAR_BRAND_CN,
                               AREA_IDS,
                               AREA_NAMES,
                               USERZONE_SET_ID
                          FROM (SELECT A.LOGIN_ID AS USER_ID, /*用户ID*/
                                       A.LOGIN_NAME, /*登录名*/
                                       B.EMP_NAME, /*用户姓名*/                                       
                                       BR.CAR_BRAND_CODE,
                                       BR.CAR_BRAND_CN,
                                       WMSYS.WM_CONCAT(DD.AREA_ID) AS AREA_IDS, /* 专营店ID*/
                                       WMSYS.WM_CONCAT(DD.AREA_NAME) AS AREA_NAMES, /*专营店*/
                                       WMSYS.WM_CONCAT(C.ZONE_USER_SET_ID) AS USERZONE_SET_ID
                                  FROM T_MDM_ORG_ACCOUNT A
                                 INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_ORG_DLR BB ON BB.DLR_ID = B.DLR_ID
                                   AND BB.IS_ENABLE = '1'
                                   AND BB.COMP_TYPE='P'  
                                 INNER JOIN T_MDM_ORG_EMPLOYEE_BR EBR ON B.EMP_ID = EBR.EMP_ID
                                                                     AND EBR.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_CAR_BRAND BR ON EBR.CAR_BRAND_CODE =
                                                                  BR.CAR_BRAND_CODE
                                                              AND BR.IS_ENABLE = '1'
                                  LEFT JOIN T_VE_DB_ZONE_USER_SET C ON A.LOGIN_ID = C.USER_ID
                                                                   AND C.IS_ENABLE = '1'
                                                                   AND EBR.CAR_BRAND_CODE =
                                                                       C.CAR_BRAND_CODE
                                  LEFT JOIN (SELECT * FROM V_CYVATRA_VE_AREA_BRAND
union all
select '1'as AREA_ID ,'全部' as AREA_NAME ,CAR_BRAND_CODE,'HOST' COMPANYID FROM T_MDM_CAR_BRAND 
) DD ON C.AREA_ID = DD.AREA_ID
                                                                  AND EBR.CAR_BRAND_CODE =
                                                                      DD.CAR_BRAND_CODE
                                 WHERE 1 = 1
                        ");
            sqlParser.Sql("CAR_BRAND_CODE", @"           AND EBR.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VARCHAR);

            sqlParser.Like("EMP_NAME", @"           AND B.EMP_NAME LIKE @EMP_NAME", PercentSignStyle.Middle);
            sqlParser.Sql(@"         GROUP BY A.LOGIN_ID,
                                          B.EMP_NAME,
                                          A.LOGIN_NAME,
                                          BR.CAR_BRAND_CODE,
                                          BR.CAR_BRAND_CN)
                         WHERE 1 = 1
                        ");
            // Uses the same whole-element area matching as QueryUserZoneSet, with quotes doubled.
            if (dicParam.ContainsKey("AREA_ID") && !string.IsNullOrEmpty(dicParam["AREA_ID"].ToString()))
            {
                string[] list = dicParam["AREA_ID"].ToString().Split(',');
                sqlParser.Sql(@"AND (");
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        sqlParser.Sql(string.Format(@"instr(',' || rtrim(AREA_IDS) || ',', ','||'{0}'||',') >= 1", list[i].Replace("'", "''")));
                    }
                    else
                    {
                        sqlParser.Sql(string.Format(@"or instr(',' || rtrim(AREA_IDS) || ',', ','||'{0}'||',') >= 1", list[i].Replace("'", "''")));
                    }
                }
                sqlParser.Sql(@")");
            }
            return sqlParser.Query(dicParam);
        }
        /// <summary>
        /// 用户保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateUserZoneSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A fresh dictionary holds only USER_ID and CAR_BRAND_CODE, so the existence check
            // filters on those two keys alone. Both keys must be present in dicParam, otherwise
            // the lookup throws.
            IDictionary<string, string> param = new Dictionary<string, string>();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            param["USER_ID"] = dicParam["USER_ID"].ToString();
            param["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            DataTable dt = ExistUserZoneSet(param);
            if (dt.Rows.Count > 0)
            {
                // The DELETE has no IS_ENABLE condition. It removes disabled rows for this user
                // and brand as well as the enabled ones the check found.
                string strSql = @"DELETE FROM T_VE_DB_ZONE_USER_SET
               WHERE 1 = 1
                 AND USER_ID = @USER_ID
                 AND CAR_BRAND_CODE = @CAR_BRAND_CODE";
                int iResult = SqlQueryParser.Update(strSql, dicParam, tran, "USER_ID", "CAR_BRAND_CODE");
                // The check found enabled rows, so deleting none means those rows vanished in
                // between. That case raises a plain Exception.
                if (iResult < 1)
                {
                    throw new Exception("删除失败");
                }
            }
            // An empty AREA_IDS splits into one empty string, which the next test treats as no
            // areas. In that case the save only clears the user's areas for this brand. AREA_IDS
            // must be present and non-null.
            string[] AreaList = dicParam["AREA_IDS"].Split(',');
            if (AreaList.Length > 0 && !string.IsNullOrEmpty(AreaList[0]))
            {
                // A repeated ID in the list is inserted twice, since nothing removes duplicates.
                foreach (string item in AreaList)
                {
                    // Each pass overwrites AREA_ID in the caller's dictionary, which holds the
                    // last area after the loop. For AREA_IDS 'A,B', two rows are inserted and
                    // AREA_ID ends as 'B'.
                    dicParam["AREA_ID"] = item;
                    // Each row gets new SYS_GUID values for its ID and UPDATE_CONTROL_ID, and
                    // MODIFIER fills both CREATOR and MODIFIER.
                    string str = @"INSERT INTO T_VE_DB_ZONE_USER_SET
                (ZONE_USER_SET_ID,
                 USER_ID,
                 AREA_ID,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @USER_ID,
                 @AREA_ID,
                 @CAR_BRAND_CODE,
                 @MODIFIER,
                 SYSDATE,
                 @MODIFIER,
                 SYSDATE,
                 '1',
                 SYS_GUID())";
                    int iNum = SqlQueryParser.Update(str, dicParam, tran, "USER_ID", "AREA_ID", "CAR_BRAND_CODE", "MODIFIER", "MODIFIER");
                    if (iNum < 1)
                    {
                        throw new Exception("新增失败");
                    }
                }
            }
            // Success is reported as FLAG "1" with a user message; failures reach the caller only
            // as exceptions.
            dicResult["FLAG"] = "1";
            dicResult["USER_MSG"] = "保存成功";
            return dicResult;
        }
        /// <summary>
        /// 区分修改与新增
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistUserZoneSet(IDictionary<string, string> dicParam)
        {
            // Returns all enabled zone rows for the given user and brand. UpdateUserZoneSet only
            // checks whether any rows came back.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"   
                           SELECT *
                             FROM T_VE_DB_ZONE_USER_SET
                            WHERE 1 = 1
                              AND IS_ENABLE = '1'
                        ");
            sqlParser.Sql("USER_ID",@"      AND USER_ID = @USER_ID", DbDataType.VARCHAR);

            sqlParser.Sql("CAR_BRAND_CODE",@"      AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VARCHAR);
            return sqlParser.Query(dicParam);
        }
    }
}
