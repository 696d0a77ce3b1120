/*
 * Builds Oracle SQL for station and system-position records as text, binds each filter and value
 * by name through a string-to-string dictionary, and passes the statement to DBVairable along with
 * the caller's UNIQUE_FLAG entry. Every method reads its input from one dictionary, and every
 * method needs that UNIQUE_FLAG key. The query methods return a DataTable. The two write methods
 * signal a statement that affected no row by throwing ConcurrencyException. UpdateSysPosition
 * saves the position first and, when details are supplied, then replaces its station rows in the
 * same transaction, so the position id must be known before the details are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.OrgManage
{

    /// <summary>
    /// Data access for job stations (T_MDM_ORG_STATION) and system positions (T_CYVATRA_SYS_POSITION
    /// with its station details). All values are passed to SQL as named parameters. The write
    /// methods run inside the transaction supplied by the caller and never commit it.
    /// </summary>
    public class DSysPosition
    {

        /// <summary>
        /// 通过条件查询岗位信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryBusiPosition(IDictionary<string, object> dic)
        {
            StringBuilder stb = new StringBuilder();
            // WHERE 1 = 1 lets each optional filter below start with AND, however many are
            // applied; with no filters every station is returned. DECODE without a default yields
            // NULL for a flag value not listed, so ORG_TYPE_NAME is empty for any IS_DLR_STATION
            // other than 1, 0 or 5.
            stb.Append(@"SELECT T.STATION_ID,
                               T.DEPT_ID,
                               D.DEPT_CODE,
                               D.DEPT_NAME,
                               D.CAR_BRAND_CODE,
                               T.STATION_CODE,
                               T.STATION_NAME,
                               T.IS_DLR_STATION,
                               T.IS_CENTER,
                               T.IS_PV_MANAGER,
                               T.IS_INTERVIEW,
                               T.IS_FIRST_STATION,
                               T.IS_REQUIRE_EVALUATE,
                               T.CREATOR,
                               T.MODIFIER,
                               T.IS_ENABLE,
                               DECODE(T.IS_ENABLE, '1', '是', '0', '否') AS ENABLE_STATUS,
                               DECODE(T.IS_DLR_STATION,'1','专营店','0','厂商','5','仓库') as ORG_TYPE_NAME
                          FROM T_MDM_ORG_STATION T
                          LEFT JOIN T_MDM_ORG_DEPT D
                            ON T.DEPT_ID = D.DEPT_ID
                         WHERE 1 = 1");
            // Each key added here must match an @name in the SQL text, because the statement and
            // this dictionary are built side by side.
            IDictionary<string, string> dicVariable = new Dictionary<string, string>();
            // A filter is applied only when its key is present and non-empty; a present key whose
            // value is null would throw at ToString.
            if (dic.ContainsKey("STATION_CODE") && dic["STATION_CODE"].ToString() != "")
            {
                stb.Append(" AND T.STATION_CODE LIKE @STATION_CODE ");
                // The value is wrapped in % on both sides, so for example "A1" becomes "%A1%" and
                // matches any code containing A1.
                dicVariable.Add("STATION_CODE", "%" + dic["STATION_CODE"].ToString() + "%");
            }
            if (dic.ContainsKey("STATION_NAME") && dic["STATION_NAME"].ToString() != "")
            {
                stb.Append(" AND T.STATION_NAME LIKE @STATION_NAME");
                dicVariable.Add("STATION_NAME", "%" + dic["STATION_NAME"].ToString() + "%");
            }
            if (dic.ContainsKey("ORG_REALATION_TYPE") && dic["ORG_REALATION_TYPE"].ToString() != "")
            {
                // The caller's organisation type is not stored as is but mapped onto the station
                // flag column.
                stb.Append(" AND T.IS_DLR_STATION = @IS_DLR_STATION");
                // Example: an ORG_REALATION_TYPE equal to StaticConstant.NUM_2 binds "1"; any
                // other non-empty value binds "0" at this step.
                dicVariable.Add("IS_DLR_STATION", dic["ORG_REALATION_TYPE"].ToString() == StaticConstant.NUM_2 ? "1" : "0");
                // This override must run after the default mapping: a NUM_5 type first gets "0"
                // above and is then replaced here, so it binds NUM_5.
                if (dic["ORG_REALATION_TYPE"].ToString() == StaticConstant.NUM_5)
                {
                    dicVariable["IS_DLR_STATION"] = StaticConstant.NUM_5;
                }
            }
            if (dic.ContainsKey("ENABLED") && dic["ENABLED"].ToString() != "")
            {
                stb.Append(" AND T.IS_ENABLE = @ENABLED");
                dicVariable.Add("ENABLED", dic["ENABLED"].ToString());
            }

            if (dic.ContainsKey("DEPTNAME") && dic["DEPTNAME"].ToString() != "")
            {
                // DEPT_NAME comes from the left-joined department, so stations with no matching
                // department have NULL here and drop out whenever this filter is set.
                stb.Append(" AND D.DEPT_NAME like @DEPTNAME");
                dicVariable.Add("DEPTNAME", "%" + dic["DEPTNAME"].ToString() + "%");
            }

            // The UNIQUE_FLAG key is read without a check, so a dictionary without it throws; null
            // goes where the write methods pass their transaction.
            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(),null);
            return dt;
        }

        /// <summary>
        /// 通过部门取得岗位信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryBusiPositionDrown(IDictionary<string, string> dic)
        {
            StringBuilder stb = new StringBuilder();
            // Joins go from the relation table to the department through link_id, then from the
            // department to its stations.
            stb.Append(" select t2.station_code,t2.station_name,t2.station_id  from t_mdm_org_relation_real t left join t_mdm_org_dept t1 on t.link_id=t1.dept_id ");
            stb.Append(" left join t_mdm_org_station t2 on t1.dept_id=t2.dept_id ");
            // Because the WHERE clause tests columns of t1 and t2, rows where either left join
            // found nothing are removed, so only enabled stations of the given department come
            // back.
            stb.Append(" where t2.is_enable='1' and  t1.dept_id=@DEPT_ID ");
            // Grouping on the three selected columns collapses the duplicate station rows produced
            // when several relation rows point at the same department.
            stb.Append("group by  t2.station_code,t2.station_name,t2.station_id ");

            IDictionary<string, string> dicVariable = new Dictionary<string, string>();
            // DEPT_ID is required; the lookup throws if the key is missing.
            dicVariable.Add("DEPT_ID", dic["DEPT_ID"].ToString());

            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        /// <summary>
        /// 检查岗位编码是否重复
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckStationCode(IDictionary<string, object> dic)
        {
            int count = 0;
            StringBuilder stb = new StringBuilder();
            stb.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_STATION T WHERE UPPER(T.STATION_CODE)=@STATION_CODE");
            IDictionary<string, string> dicVariable = new Dictionary<string, string>();
            // Both the given and stored codes are compared in upper case, so the match ignores
            // case. A count above 0 means the code is already taken; with no row returned the
            // result stays 0.
            dicVariable.Add("STATION_CODE", dic["STATION_CODE"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                count = int.Parse(dt.Rows[0]["NUM"].ToString());
            return count;
        }

        /// <summary>
        /// 更新或者新建岗位信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateBusiPosition(IDictionary<string, object> dic, DbTransaction tran)
        {
            int result = 0;
            StringBuilder stb = new StringBuilder();
            IDictionary<string, string> dicVariable;
            // A non-empty STATION_ID chooses the update path; a missing or empty one chooses
            // insert.
            if (dic.ContainsKey("STATION_ID") && dic["STATION_ID"].ToString() != "")
            {
                // The keys listed here are those the UPDATE statement uses, including STATION_ID
                // for the WHERE clause and USER_ID for MODIFIER.
                dicVariable = dic.DicFilterToNew("STATION_ID,DEPT_ID,STATION_CODE,STATION_NAME,IS_DLR_STATION,IS_CENTER,IS_PV_MANAGER,IS_INTERVIEW,IS_FIRST_STATION,IS_REQUIRE_EVALUATE,USER_ID,IS_ENABLE", false);
                stb.Append(@"UPDATE T_MDM_ORG_STATION T
                                   SET T.DEPT_ID             = @DEPT_ID,
                                       T.STATION_CODE        = @STATION_CODE,
                                       T.STATION_NAME        = @STATION_NAME,
                                       T.IS_DLR_STATION      = @IS_DLR_STATION,
                                       T.IS_CENTER           = @IS_CENTER,
                                       T.IS_PV_MANAGER       = @IS_PV_MANAGER,
                                       T.IS_INTERVIEW        = @IS_INTERVIEW,
                                       T.IS_FIRST_STATION    = @IS_FIRST_STATION,
                                       T.IS_REQUIRE_EVALUATE = @IS_REQUIRE_EVALUATE,
                                       T.MODIFIER            = @USER_ID,
                                       T.LAST_UPDATED_DATE   = systimestamp,
                                       T.IS_ENABLE           = @IS_ENABLE
                                 WHERE T.STATION_ID = @STATION_ID");
                result = DBVairable.UpdateDataByVairableWithTrans(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // Zero affected rows means no station has the given STATION_ID; throwing leaves it
                // to the caller to roll back the transaction.
                if (result == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // STATION_ID is not in this list because the database generates it with
                // SYS_GUID(), so the caller never learns the new id from this method.
                dicVariable = dic.DicFilterToNew("DEPT_ID,STATION_CODE,STATION_NAME,IS_DLR_STATION,IS_CENTER,IS_PV_MANAGER,IS_INTERVIEW,IS_FIRST_STATION,IS_REQUIRE_EVALUATE,USER_ID,IS_ENABLE", false);
                // USER_ID is bound to both CREATOR and MODIFIER, so a new station starts with the
                // same creator and modifier.
                stb.Append(@"INSERT INTO T_MDM_ORG_STATION
                       (STATION_ID,DEPT_ID,STATION_CODE,STATION_NAME,IS_DLR_STATION,IS_CENTER,IS_PV_MANAGER,IS_INTERVIEW,
                        IS_FIRST_STATION,IS_REQUIRE_EVALUATE,CREATOR,MODIFIER,IS_ENABLE) VALUES
                        (SYS_GUID(), @DEPT_ID, @STATION_CODE, @STATION_NAME, @IS_DLR_STATION, @IS_CENTER, @IS_PV_MANAGER,
                        @IS_INTERVIEW, @IS_FIRST_STATION, @IS_REQUIRE_EVALUATE, @USER_ID, @USER_ID, @IS_ENABLE)");
                result = DBVairable.UpdateDataByVairableWithTrans(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // An insert that affects no row is reported the same way as a missed update.
                if (result == 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }

        /// <summary>
        /// 通过条件查询岗位信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public System.Data.DataTable QuerySysPosition(IDictionary<string, object> dic)
        {
            StringBuilder stb = new StringBuilder();
            // The left join picks the display name from the enabled ORG_TYPE entries of the values
            // list; a type with no such entry keeps its row but gets a NULL ORG_TYPE_NAME.
            stb.Append(@" SELECT T.POSITION_ID,
                                   T.POSITION_CODE,
                                   T.POSITION_NAME,
                                   T.ORG_REALATION_TYPE,
                                   E.DIC_VALUE as ORG_TYPE_NAME,
                                   T.IS_ENABLE,
                                   DECODE(T.IS_ENABLE, '1', '是', '0', '否') AS ENABLE_STATUS,
                                   T.BUILT_IN,
                              DECODE(T.BUILT_IN, '1', '是', '0', '否') AS BUILT_IN_NAME
                              FROM T_CYVATRA_SYS_POSITION T
                              LEFT JOIN T_EAP_SYS_VALUES_LIST E
                                ON E.DIC_KEY = T.ORG_REALATION_TYPE
                               AND E.ENABLED = '1'
                               AND E.DIC_TYPE = 'ORG_TYPE'
                             WHERE 1 = 1 ");
            IDictionary<string, string> dicVariable = new Dictionary<string, string>();
            if (dic.ContainsKey("POSITION_CODE") && dic["POSITION_CODE"].ToString() != "")
            {
                stb.Append(" AND T.POSITION_CODE LIKE @POSITION_CODE ");
                // The value is bound as given with no % added here, unlike QueryBusiPosition, so
                // the LIKE match follows whatever pattern the caller's value contains.
                dicVariable.Add("POSITION_CODE", dic["POSITION_CODE"].ToString());
            }
            if (dic.ContainsKey("POSITION_NAME") && dic["POSITION_NAME"].ToString() != "")
            {
                stb.Append(" AND T.POSITION_NAME LIKE @POSITION_NAME");
                dicVariable.Add("POSITION_NAME", dic["POSITION_NAME"].ToString());
            }
            if (dic.ContainsKey("ORG_REALATION_TYPE") && dic["ORG_REALATION_TYPE"].ToString() != "")
            {
                stb.Append(" AND T.ORG_REALATION_TYPE = @ORG_REALATION_TYPE");
                // Here the type is compared directly with the stored ORG_REALATION_TYPE, with none
                // of the flag mapping used for stations.
                dicVariable.Add("ORG_REALATION_TYPE", dic["ORG_REALATION_TYPE"].ToString());
            }
            if (dic.ContainsKey("ENABLED") && dic["ENABLED"].ToString() != "")
            {
                stb.Append(" AND T.IS_ENABLE = @ENABLED");
                dicVariable.Add("ENABLED", dic["ENABLED"].ToString());
            }

            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        /// <summary>
        /// 检查岗位编码是否重复
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckSysPositionCode(IDictionary<string, object> dic)
        {
            int count = 0;
            StringBuilder stb = new StringBuilder();
            stb.Append("SELECT COUNT(1) as NUM FROM T_CYVATRA_SYS_POSITION T WHERE UPPER(T.POSITION_CODE)=@POSITION_CODE");
            IDictionary<string, string> dicVariable = new Dictionary<string, string>();
            // The codes are compared in upper case in the same way, and the same rule applies: a count
            // above 0 means the code already exists.
            dicVariable.Add("POSITION_CODE", dic["POSITION_CODE"].ToString().ToUpper());
            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            if (dt.Rows.Count > 0)
                count = int.Parse(dt.Rows[0]["NUM"].ToString());
            return count;
        }

        /// <summary>
        /// 通过组织类型查询岗位信息并且区分是否选中
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public System.Data.DataTable QuerySysPositionDetail(IDictionary<string, object> dic)
        {
            StringBuilder stb = new StringBuilder();
            // Every enabled station of the matching kind is listed; the detail join adds a row
            // only where this position links it. In Oracle '' is NULL, so DECODE gives IS_SELECT
            // '0' when no detail matched and '1' otherwise, and the ORDER BY puts linked stations
            // first, then sorts by code.
            stb.Append(@"SELECT DECODE(T.POSITION_ID, '', '0', '1') AS IS_SELECT,
                                   S.STATION_ID,
                                   S.STATION_CODE,
                                   S.STATION_NAME,
                                   D.DEPT_NAME,
                                   D.CAR_BRAND_CODE,
                                   B.CAR_BRAND_CN
                              FROM T_MDM_ORG_STATION S
                              LEFT JOIN T_CYVATRA_SYS_POSITION_DETAIL T
                                ON T.IS_ENABLE = '1'
                               AND T.POSITION_ID = @POSITION_ID
                               AND S.STATION_ID = T.STATION_ID
                              LEFT JOIN T_MDM_ORG_DEPT D
                              ON S.DEPT_ID=D.DEPT_ID
                              LEFT JOIN T_MDM_CAR_BRAND B
                              ON D.CAR_BRAND_CODE=B.CAR_BRAND_CODE
                             WHERE S.IS_ENABLE = '1'
                               AND S.IS_DLR_STATION = @IS_DLR_STATION 
                               ORDER BY IS_SELECT DESC,STATION_CODE ASC ");
            IDictionary<string, string> dicVariable = new Dictionary<string, string>();
            // POSITION_ID is required; for a position not yet saved an empty id matches no detail
            // row, so every station comes back with IS_SELECT '0'.
            dicVariable.Add("POSITION_ID", dic["POSITION_ID"].ToString());
            // Same type-to-flag mapping as QueryBusiPosition: NUM_2 gives "1", NUM_5 is overridden
            // to NUM_5 just below, and anything else gives "0".
            dicVariable.Add("IS_DLR_STATION", dic["ORG_REALATION_TYPE"].ToString() == StaticConstant.NUM_2 ? "1" : "0");
            if (dic["ORG_REALATION_TYPE"].ToString() == StaticConstant.NUM_5)
            {
                dicVariable["IS_DLR_STATION"] = StaticConstant.NUM_5;
            }

            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        /// <summary>
        /// 更新或者新建岗位信息
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        public void UpdateSysPosition(IDictionary<string, object> dic, DbTransaction tran)
        {
            int result = 0;
            StringBuilder stb = new StringBuilder();
            IDictionary<string, string> dicVariable;
            // A non-empty POSITION_ID chooses update; otherwise a new position is inserted.
            if (dic.ContainsKey("POSITION_ID") && dic["POSITION_ID"].ToString() != "")
            {
                dicVariable = dic.DicFilterToNew("POSITION_CODE,POSITION_NAME,ORG_REALATION_TYPE,USER_ID,IS_ENABLE,POSITION_ID", false);
                stb.Append(@"UPDATE T_CYVATRA_SYS_POSITION 
                                    SET POSITION_CODE      = @POSITION_CODE,
                                        POSITION_NAME      = @POSITION_NAME,
                                        ORG_REALATION_TYPE = @ORG_REALATION_TYPE,
                                        MODIFIER           = @USER_ID,
                                        LAST_UPDATED_DATE  = SYSTIMESTAMP,
                                        IS_ENABLE          = @IS_ENABLE
                                  WHERE POSITION_ID = @POSITION_ID");
                // Zero affected rows means no position has this id, and the caller's transaction
                // is expected to be rolled back.
                result = DBVairable.UpdateDataByVairableWithTrans(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (result == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                // The id is made here rather than by the database and written back into dic, so
                // the detail inserts below can use it and the caller can read it after the call.
                dic["POSITION_ID"] = StringHelper.GetGUID();
                dicVariable = dic.DicFilterToNew("POSITION_CODE,POSITION_NAME,ORG_REALATION_TYPE,USER_ID,IS_ENABLE,POSITION_ID", false);
                stb.Append(@"INSERT INTO T_CYVATRA_SYS_POSITION
                                     (POSITION_ID,
                                      POSITION_CODE,
                                      POSITION_NAME,
                                      ORG_REALATION_TYPE,
                                      CREATOR,
                                      MODIFIER,
                                      IS_ENABLE)
                                   VALUES
                                     (@POSITION_ID, @POSITION_CODE, @POSITION_NAME, @ORG_REALATION_TYPE,
                                        @USER_ID, @USER_ID, @IS_ENABLE)");
                // A failed insert throws before any detail rows are touched.
                result = DBVairable.UpdateDataByVairableWithTrans(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (result == 0)
                {
                    throw new ConcurrencyException();
                }
            }

            //更新岗位明细
            if (dic.ContainsKey("POSITION_DETAIL"))
            {
                // Details are replaced, not merged: every existing detail of the position is
                // deleted, then each row of the supplied table is inserted. An empty table
                // therefore removes all links, while an absent POSITION_DETAIL key leaves them
                // unchanged.
                stb = new StringBuilder();
                stb.Append(@"DELETE T_CYVATRA_SYS_POSITION_DETAIL T WHERE T.POSITION_ID=@POSITION_ID");
                dicVariable = dic.DicFilterToNew("POSITION_ID", false);
                // The delete count is not checked, because a new position or one with no links
                // correctly deletes zero rows.
                result = DBVairable.UpdateDataByVairableWithTrans(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // The value must be a DataTable whose rows have STATION_ID and STATION_CODE
                // columns; any other type fails at this cast.
                DataTable dtPositionDetail = (DataTable)dic["POSITION_DETAIL"];
                foreach (DataRow row in dtPositionDetail.Rows)
                {
                    stb = new StringBuilder();
                    stb.Append(@"INSERT INTO T_CYVATRA_SYS_POSITION_DETAIL
                                    (POSITION_DETAIL_ID,
                                     POSITION_ID,
                                     POSITION_CODE,
                                     STATION_ID,
                                     STATION_CODE,
                                     CREATOR,
                                     MODIFIER)
                                  VALUES
                                    (SYS_GUID(), @POSITION_ID, @POSITION_CODE, @STATION_ID, @STATION_CODE, @USER_ID, @USER_ID)");
                    dicVariable = new Dictionary<string, string>();
                    dicVariable["POSITION_ID"] = dic["POSITION_ID"].ToString();
                    // Each detail row stores the position code as it is after this call's update
                    // or insert, along with the position id.
                    dicVariable["POSITION_CODE"] = dic["POSITION_CODE"].ToString();
                    dicVariable["STATION_ID"] = row["STATION_ID"].ToString();
                    dicVariable["STATION_CODE"] = row["STATION_CODE"].ToString();
                    dicVariable["USER_ID"] = dic["USER_ID"].ToString();
                    result = DBVairable.UpdateDataByVairableWithTrans(stb.ToString(), dicVariable, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    // A detail insert that affects no row aborts the rest of the loop, and the
                    // earlier delete and inserts stay pending in the caller's transaction.
                    if (result == 0)
                    {
                        throw new ConcurrencyException();
                    }
                }

            }

        }
    }
}
