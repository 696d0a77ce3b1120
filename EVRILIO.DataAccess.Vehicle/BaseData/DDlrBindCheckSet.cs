/*
 * Maintains dealer bundling check groups: one header row per group in T_VE_DB_ORG_CHECKGROUP and
 * one detail row per member dealer in T_VE_DB_ORG_CHECKGROUP_D. Dealer lists arrive as a
 * comma-separated DLR_IDS string, which is split both for filtering and for writing detail rows.
 * Adding and updating first run private COUNT checks against duplicate group names and against
 * dealers already held by another group. They then write the header and build the details on the
 * caller's transaction. The update uses UPDATE_CONTROL_ID as an optimistic lock and replaces it
 * with a new SYS_GUID on each successful write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DDlrBindCheckSet
    {

        public DataTable QueryDlrBindCheckSet(IDictionary<string, string> dicParam)
        {
            //参数检查
            if (string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The check above indexes the dictionary directly, so a missing CAR_BRAND_CODE key
                // raises KeyNotFoundException from the indexer instead of this message. Only a
                // present but null or empty value reaches this line.
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }

            SqlQueryParser parser = new SqlQueryParser();
            // The inner query collapses each group to one row: WM_CONCAT joins its dealer IDs and
            // short names into comma-separated DLR_IDS and DLR_NAMES, and DECODE maps IS_ENABLE
            // '1' or '0' to display text. Only dealers whose ORG_TYPE is '1' or '3' are joined.
            // Because both joins are inner, a group with no qualifying detail row is not listed.
            // Wrapping the query as AA lets the filters below test the aggregated columns.
            parser.Sql(@"SELECT * FROM (SELECT  A.CHECKGROUP_ID, /* 专营店捆绑考核组ID*/
                                               A.CHECKGROUP_NAME, /*专营店捆绑考核组名称*/
                                               A.CAR_BRAND_CODE,
                                               C.CAR_BRAND_CN,
                                               A.IS_ENABLE, /*是否可用*/
                                               DECODE( A.IS_ENABLE, '1', '启用', '0', '停用', A.IS_ENABLE) AS IS_ENABLE_NAME,
                                               WMSYS.WM_CONCAT(B.DLR_ID) AS DLR_IDS, /* 专营店ID*/
                                               WMSYS.WM_CONCAT(C.DLR_SHORT_NAME) AS DLR_NAMES /*专营店*/,
                                                A.UPDATE_CONTROL_ID
                                                  FROM T_VE_DB_ORG_CHECKGROUP A
                                                 INNER JOIN T_VE_DB_ORG_CHECKGROUP_D B ON A.CHECKGROUP_ID = B.CHECKGROUP_ID
                                                 INNER JOIN V_CYVATRA_DLR_ORG_VE C ON B.DLR_ID = C.DLR_ID
                                                 WHERE 1 = 1    and  c.ORG_TYPE  in ('1','3')
                                          GROUP BY A.CHECKGROUP_ID,A.CHECKGROUP_NAME,A.IS_ENABLE,A.CAR_BRAND_CODE,C.CAR_BRAND_CN,A.UPDATE_CONTROL_ID)AA WHERE 
                                          1=1
                        ");


            // These are optional equality filters on the grouped row, registered under their
            // dictionary keys and bound as strings.
            parser.Sql("CHECKGROUP_NAME", @"                  AND AA.CHECKGROUP_NAME=@CHECKGROUP_NAME", DbDataType.String);
            parser.Sql("CAR_BRAND_CODE", @"                  AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
            parser.Sql("IS_ENABLE", @"     AND AA.IS_ENABLE=@IS_ENABLE ", DbDataType.String);
            // Each requested dealer ID becomes one INSTR test, and the tests are joined with OR,
            // so a group matches if it holds any of them. The list and the ID are both wrapped in
            // commas so only whole entries match. For example, with DLR_IDS '12,3', ID '2' is
            // sought as ',2,' inside ',12,3,' and is not found, although '2' is a substring of
            // '12'.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                string[] strRoes = dicParam["DLR_IDS"].Split(',');
                parser.Sql(" AND (");
                for (int i = 0; i < strRoes.Length; i++)
                {
                    // The last ID's test ends with ')' instead of OR, closing the group opened by
                    // ' AND ('. Quotes in an ID are doubled so the ID stays inside its SQL
                    // literal.
                    if (i < strRoes.Length - 1)
                        parser.Sql("instr(',' || RTRIM(AA.DLR_IDS) || ',',',' || '" + strRoes[i].ToString().Replace("'", "''") + "' || ',') >=1 OR");
                    else
                        parser.Sql("instr(',' || RTRIM(AA.DLR_IDS) || ',',',' || '" + strRoes[i].ToString().Replace("'", "''") + "' || ',') >=1 )");
                }
            }
            // No transaction is passed here, unlike the other methods in this class.
            return parser.Query(dicParam, null);
        }

        /// <summary>
        /// Replaces a group's name, enabled flag and dealer set. UPDATE_CONTROL_ID must be the
        /// value the caller last read. DLR_IDS is optional; when it is absent or empty, the group
        /// ends with no detail rows, because the delete below runs regardless.
        /// </summary>
        public void UpdateDlrBindCheckSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("CHECKGROUP_ID") || string.IsNullOrEmpty(dicParam["CHECKGROUP_ID"]))
            {
                throw new DataAccessException("传入参数CHECKGROUP_ID为空！");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入参数UPDATE_CONTROL_ID为空！");
            }
            if (!dicParam.ContainsKey("CHECKGROUP_NAME") || string.IsNullOrEmpty(dicParam["CHECKGROUP_NAME"]))
            {
                throw new DataAccessException("传入参数CHECKGROUP_NAME为空！");                   
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("传入参数USER_ID为空！");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("传入参数IS_ENABLE为空！");
            }
            // Both checks run before any write, so a rejected update leaves the tables untouched.
            // Each check excludes this group's own rows through CHECKGROUP_ID <>, so the group's
            // current name and dealers are not counted as conflicts.
            if (CheckUpdateDlrBindExists(tran, dicParam) == true)
            {
                throw new DataAccessException("该捆绑考核组名已经存在，请重新输入！");
            }
            if (CheckUpdateDlrExists(tran, dicParam) == true)
            {
                throw new DataAccessException("专营店已经存在其它考核组中,请重新选择！");
               
            }
            // The row changes only if UPDATE_CONTROL_ID still equals the caller's value. It then
            // receives a new SYS_GUID, so any other holder of the old value stops matching.
            string strSql = @"UPDATE T_VE_DB_ORG_CHECKGROUP A
                 SET A.CHECKGROUP_NAME   = @CHECKGROUP_NAME,
                     A.IS_ENABLE         = @IS_ENABLE,
                     A.UPDATE_CONTROL_ID = SYS_GUID(),
                     A.MODIFIER=@USER_ID,
                     A.LAST_UPDATED_DATE=SYSDATE
               WHERE 1 = 1
                 AND A.CHECKGROUP_ID = @CHECKGROUP_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            int iRowAffected = 0;
            iRowAffected = SqlQueryParser.Update(strSql, dicParam, tran,"CHECKGROUP_NAME","IS_ENABLE","USER_ID", "CHECKGROUP_ID", "UPDATE_CONTROL_ID");
            // Zero rows means either the ID does not exist or another writer changed the row
            // first. Throwing here lets the caller roll back tran before the details are touched.
            if (iRowAffected <= 0)
            {
                throw new DataAccessException("更新考核捆绑专营店失败！");
            }
            
            // All current detail rows are removed and rebuilt from DLR_IDS below. The delete count
            // is not checked, so a group that had no dealers still passes.
            string strSql1 = @"DELETE FROM T_VE_DB_ORG_CHECKGROUP_D A
               WHERE A.CHECKGROUP_ID = @CHECKGROUP_ID";
            int iRowAffected1 = 0;
            iRowAffected1 = SqlQueryParser.Update(strSql1, dicParam, tran,"CHECKGROUP_ID");       
             
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                string[] strRoes = dicParam["DLR_IDS"].Split(',');
                for (int i = 0; i < strRoes.Length; i++)
                {
                    // DLR_ID is written into the caller's dictionary so the insert can bind it;
                    // after the loop, it holds the last ID in the list.
                    dicParam["DLR_ID"] = strRoes[i].ToString();
                      // Each detail row gets new SYS_GUID values for CHECKGROUP_DLR_ID and
                      // UPDATE_CONTROL_ID. It copies the group's IS_ENABLE and uses USER_ID as
                      // both creator and modifier.
                      string strSql2 =@" INSERT INTO T_VE_DB_ORG_CHECKGROUP_D A
                 (A.CHECKGROUP_ID,
                  A.CHECKGROUP_DLR_ID,
                  A.DLR_ID,
                  A.CREATOR,
                  A.CREATED_DATE,
                  A.MODIFIER,
                  A.LAST_UPDATED_DATE,
                  A.IS_ENABLE,
                  A.UPDATE_CONTROL_ID)
               VALUES
                 (@CHECKGROUP_ID,
                  SYS_GUID(),
                  @DLR_ID,
                  @USER_ID,
                  SYSDATE,
                  @USER_ID,
                  SYSDATE,
                  @IS_ENABLE,
                  SYS_GUID())";
                    SqlQueryParser.Update(strSql2, dicParam, tran,"CHECKGROUP_ID","DLR_ID","USER_ID","IS_ENABLE");
                }
            }
        }

        /// <summary>
        /// 新增捆绑考核专营店
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void AddDlrBindCheckSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // CAR_BRAND_CODE is required here because the new header row stores it and the name
            // check filters by it.
            if (!dicParam.ContainsKey("CHECKGROUP_NAME") || string.IsNullOrEmpty(dicParam["CHECKGROUP_NAME"]))
            {
                throw new DataAccessException("传入参数CHECKGROUP_NAME为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("传入参数USER_ID为空！");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("传入参数IS_ENABLE为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }
            // Duplicate-name and dealer conflicts throw a plain Exception here, while the update
            // throws DataAccessException for the same cases.
            if (CheckAddDlrBindCheckExists(tran, dicParam) == true)
            {
                throw new Exception("该捆绑考核组名已经存在，请重新输入！");
            }
            if (CheckAddDlrExists(tran, dicParam) == true)
            {
                throw new Exception("该捆绑考核组中的专营店已经存在其它捆绑考核组中！");
            }
           
            // The new group ID is generated in code and stored in dicParam, so the header insert
            // and every detail insert bind the same value. The caller's dictionary still holds
            // this ID afterwards.
            dicParam["CHECKGROUP_ID"] = StringHelper.GetGUID();
            string strSql = @" INSERT INTO T_VE_DB_ORG_CHECKGROUP A
                 (A.CHECKGROUP_ID,
                  A.CHECKGROUP_NAME,
                  A.CAR_BRAND_CODE,
                  A.CREATOR,
                  A.CREATED_DATE,
                  A.MODIFIER,
                  A.LAST_UPDATED_DATE,
                  A.IS_ENABLE,
                  A.UPDATE_CONTROL_ID)
               VALUES
                 (@CHECKGROUP_ID,
                  @CHECKGROUP_NAME,
                  @CAR_BRAND_CODE,
                  @USER_ID,
                  SYSDATE,
                  @USER_ID,
                  SYSDATE,
                  @IS_ENABLE,
                  SYS_GUID())";
            int iRowAffected = 0;
            iRowAffected = SqlQueryParser.Update(strSql, dicParam, tran,"CHECKGROUP_ID","CHECKGROUP_NAME","CAR_BRAND_CODE","USER_ID","IS_ENABLE");
            if (iRowAffected <= 0)
            {
                throw new DataAccessException("新增考核捆绑专营店失败！");
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                string[] strRoes = dicParam["DLR_IDS"].Split(',');
                for (int i = 0; i < strRoes.Length; i++)
                {
                    dicParam["DLR_ID"] = strRoes[i].ToString();
                    string strSql1 = @" INSERT INTO T_VE_DB_ORG_CHECKGROUP_D A
                 (A.CHECKGROUP_ID,
                  A.CHECKGROUP_DLR_ID,
                  A.DLR_ID,
                  A.CREATOR,
                  A.CREATED_DATE,
                  A.MODIFIER,
                  A.LAST_UPDATED_DATE,
                  A.IS_ENABLE,
                  A.UPDATE_CONTROL_ID)
               VALUES
                 (@CHECKGROUP_ID,
                  SYS_GUID(),
                  @DLR_ID,
                  @USER_ID,
                  SYSDATE,
                  @USER_ID,
                  SYSDATE,
                  @IS_ENABLE,
                  SYS_GUID())";
                    SqlQueryParser.Update(strSql1, dicParam, tran,"CHECKGROUP_ID","DLR_ID","USER_ID","IS_ENABLE");
                }
            }
        }

        /// <summary>
        /// 新增判断捆绑业务组名是否存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private bool CheckAddDlrBindCheckExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // COUNT(1) without GROUP BY returns exactly one row, so Rows[0][0] exists even when
            // nothing matches. The method returns true only for a count above zero.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_ORG_CHECKGROUP A
                         WHERE 1 = 1
                        ");
            // Matches the exact name within the brand. No ID exclusion is needed because the group
            // does not exist yet.
            parser.Sql("CHECKGROUP_NAME", @"  AND A.CHECKGROUP_NAME=@CHECKGROUP_NAME", DbDataType.String);
            parser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
            DataTable table = parser.Query(dicParam, tran);
            return int.Parse(table.Rows[0][0].ToString()) > 0;
        }

        private bool CheckAddDlrExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_ORG_CHECKGROUP_D A
                         WHERE 1 = 1
                        ");
            // Builds an IN list of quoted IDs, with the last item closing the parenthesis; for
            // example, DLR_IDS 'A,B' becomes AND A.DLR_ID IN ( 'A','B'). A match in any existing
            // group counts.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                string[] strRoes = dicParam["DLR_IDS"].Split(',');
                parser.Sql(" AND A.DLR_ID IN ( ");
                for (int i = 0; i < strRoes.Length; i++)
                {
                    if (i < strRoes.Length - 1)
                        parser.Sql("'" + strRoes[i].ToString().Replace("'", "''") + "',");
                    else
                        parser.Sql("'" + strRoes[i].ToString().Replace("'", "''") + "')");
                }
            }
            DataTable table = parser.Query(dicParam, tran);
            return int.Parse(table.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// 更新判断捆绑业务组名是否存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private bool CheckUpdateDlrBindExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Uses the same single-row COUNT as the add check, but CHECKGROUP_ID <> @CHECKGROUP_ID
            // leaves out the group being updated, so keeping its own name is not a conflict.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_ORG_CHECKGROUP A
                         WHERE 1 = 1
                        ");
            parser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
            parser.Sql("CHECKGROUP_NAME", @"   AND A.CHECKGROUP_NAME=@CHECKGROUP_NAME", DbDataType.String);
            parser.Sql("CHECKGROUP_ID", @"   AND A.CHECKGROUP_ID <> @CHECKGROUP_ID", DbDataType.String);
            DataTable table = parser.Query(dicParam, tran);
            return int.Parse(table.Rows[0][0].ToString()) > 0;
        }

        private bool CheckUpdateDlrExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_ORG_CHECKGROUP_D A
                         WHERE 1 = 1
                        ");
            // The group's own detail rows are excluded because the update deletes and rebuilds
            // them; only dealers held by other groups count.
            parser.Sql("CHECKGROUP_ID", @"   AND A.CHECKGROUP_ID <> @CHECKGROUP_ID", DbDataType.String);
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                string[] strRoes = dicParam["DLR_IDS"].Split(',');

                parser.Sql(" AND A.DLR_ID IN ( ");
                for (int i = 0; i < strRoes.Length; i++)
                {
                    if (i < strRoes.Length - 1)
                        parser.Sql("'" + strRoes[i].ToString().Replace("'", "''") + "',");
                    else
                        parser.Sql("'" + strRoes[i].ToString().Replace("'", "''") + "')");
                }
            }
            DataTable table = parser.Query(dicParam, tran);
            return int.Parse(table.Rows[0][0].ToString()) > 0;
        }
    }
}
