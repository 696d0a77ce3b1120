/*
 * Reads and rewrites the dealer-to-car-configuration priority assignments. QueryCarConfigPriority
 * builds a grouped SQL query with one row per enabled configuration of a brand, carrying the
 * assigned dealers as concatenated lists. SaveCarConfigPriority takes edited rows of that shape
 * and, per configuration, logs the old assignments, deletes them all and inserts one fresh row per
 * listed dealer. Both methods run every statement on the caller's transaction, so commit and
 * rollback belong to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DDlrCarConfigPrioritySet
    {
        private string PATHsql = "CYVATRA/整车管理/基础数据/车辆分配/专营店车型优先设置/";

        #region 专营店车型优先查询
        /// <summary>
        /// 专营店车型优先查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarConfigPriority(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 参数校验
            // The brand code is the only required filter; a missing key or an empty value stops
            // the query before any SQL is built.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE")
                || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            #endregion

            var sqlQueryParser = new SqlQueryParser();
            // Each configuration is left-joined to its enabled priority rows and then to dealer
            // names, so a configuration with no assigned dealer still appears, with empty DLR_IDS
            // and DLR_NAMES. Only dealers of organisation type 1 or 3 contribute a name, so
            // DLR_NAMES can list fewer entries than DLR_IDS.
            sqlQueryParser.Sql(
                @" SELECT B.CAR_BRAND_CODE /*品牌编码*/,
                                B.CAR_BRAND_CN /*品牌中文名称*/,
                                B.CAR_SERIES_CN||'/'||B.CAR_SERIES_CODE AS CAR_SERIES_CNCODE,
                                B.BASE_CAR_SERIES_CN||'/'||B.BASE_SERIES_CODE AS BASE_SERIES_CNCODE,   
                                B.CAR_SERIES_CODE /*车系编码*/,
                                B.BASE_SERIES_CODE /*基准车系编码*/,
                                B.SMALL_CAR_TYPE_CODE /*车型编码*/,
                                B.CAR_CONFIG_CODE /*18位码:E/I CODE*/,
                                WMSYS.WM_CONCAT(C.DLR_ID) AS DLR_IDS /*专营店ID*/,
                                WMSYS.WM_CONCAT(D.DLR_SHORT_NAME) AS DLR_NAMES /*专营店名称*/,
                                B.CAR_CONFIG_ID /*车型配置ID*/
                           FROM V_VE_BASE_CARTYPECONFIG B
                           LEFT JOIN T_VE_DB_CAR_CONFIG_PRIORITY C ON B.CAR_CONFIG_ID =
                                                                      C.CAR_CONFIG_ID
                                                                  AND C.IS_ENABLE = '1'                                                                 
                                                                  AND B.SUPPLY_STATUS IN('SP','TP')             
                                      LEFT JOIN V_CYVATRA_DLR_ORG_VE D ON C.DLR_ID=D.DLR_ID AND D.ORG_TYPE IN('1','3')
                        ");
            // The constant true condition lets every later filter start with AND, whichever of
            // them are added.
            sqlQueryParser.Sql(
                 @"              WHERE 1=1
                                        ");

            //车型配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_ID")
                && dicParam["CAR_CONFIG_ID"] != null
                && dicParam["CAR_CONFIG_ID"].ToString() != "")
            {
                // The configuration filter is built by a helper from the raw parameter value and
                // the column name, with 600 passed as given.
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "B.CAR_CONFIG_ID", 600));
            }
            //品牌编码
            sqlQueryParser.Sql("CAR_BRAND_CODE",
            @"             AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE             ");

            //设置状态
            if (dicParam.ContainsKey("TYPE") && !string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                // After trimming, "0" keeps only configurations that already have at least one
                // enabled priority row and "1" keeps only those with none; any other TYPE value
                // adds no filter.
                if (dicParam["TYPE"].ToString().Trim()=="0")
                {
                    sqlQueryParser.Sql(@"AND   EXISTS (SELECT 1 FROM T_VE_DB_CAR_CONFIG_PRIORITY AA WHERE AA.CAR_CONFIG_ID=B.CAR_CONFIG_ID AND AA.IS_ENABLE='1' AND B.IS_ENABLE = '1' AND B.SUPPLY_STATUS IN ('SP', 'TP'))");
                }
                else if (dicParam["TYPE"].ToString().Trim() == "1")
                {
                    sqlQueryParser.Sql(@"AND  NOT EXISTS (SELECT 1 FROM T_VE_DB_CAR_CONFIG_PRIORITY AA WHERE AA.CAR_CONFIG_ID=B.CAR_CONFIG_ID AND AA.IS_ENABLE='1' AND B.IS_ENABLE = '1' AND B.SUPPLY_STATUS IN ('SP', 'TP'))");
                }
            }
            //专营店
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                // This subquery is left open so the dealer condition from the helper lands inside
                // it; the closing parenthesis below must follow, or the statement is malformed.
                sqlQueryParser.Sql(@"AND EXISTS ( SELECT 1 FROM T_VE_DB_CAR_CONFIG_PRIORITY BB WHERE BB.CAR_CONFIG_ID=B.CAR_CONFIG_ID AND BB.IS_ENABLE='1' AND B.IS_ENABLE = '1' AND B.SUPPLY_STATUS IN ('SP', 'TP') ");
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "BB.DLR_ID", 600));
                sqlQueryParser.Sql(")");
            }
             // This repeats the supply-status and enable checks in WHERE because the same check in
             // the join condition only limits which priority rows join, not which configurations
             // are returned.
             sqlQueryParser.Sql("AND B.SUPPLY_STATUS IN('SP','TP') AND B.IS_ENABLE = '1'");
            // Grouping on every non-aggregated column collapses the joined rows to one per
            // configuration, so several dealers for one configuration become one row with their
            // IDs and names concatenated.
            sqlQueryParser.Sql(
                @"             GROUP BY  B.CAR_BRAND_CODE /*品牌编码*/,
                                                          B.CAR_BRAND_CN /*品牌中文名称*/,
                                                          B.CAR_SERIES_CODE /*车系编码*/,
                                                          B.BASE_SERIES_CODE /*基准车系编码*/,
                                                          B.CAR_SERIES_CN,
                                                          B.BASE_CAR_SERIES_CN,
                                                          B.SMALL_CAR_TYPE_CODE /*车型编码*/,
                                                          B.CAR_CONFIG_CODE /*18位码:E/I CODE*/,
                                                          B.CAR_CONFIG_ID /*车型配置ID*/
                        ");

            #region 返回查询结果
            return sqlQueryParser.Query(dicParam, tran);
            #endregion
        }
        #endregion

        #region 专营店车型优先保存
        /// <summary>
        /// 专营店车型优先保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void SaveCarConfigPriority(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region 参数校验
            // The edited rows must arrive as a DataTable under this key; a null or empty table is
            // rejected before anything is written.
            DataTable dtPriority = (DataTable)dicParam["CarConfigPriority"];
            if (dtPriority == null || dtPriority.Rows.Count == 0)
            {
                throw new DataAccessException("没有专营店车型配置优先设置数据！");
            }

            // A string-valued copy of the parameters is built once and then reused for every row,
            // with per-row values overwritten on each pass.
            IDictionary<string, string> dicParamNew = dicParam.DicConstructWithChange();
            dicParamNew["USER_ID"] = dicParam["USER_ID"].ToString();
            // This check only catches an empty user ID, since the value has already been converted
            // to a string.
            if (!dicParamNew.ContainsKey("USER_ID")
                || string.IsNullOrEmpty(dicParamNew["USER_ID"]))
            {
                throw new DataAccessException("操作人ID[USER_ID]不能为空!");
            }
            #endregion
            //获取专营店
            IList<string> iDlrIds;
            string sDlrIds;
            string[] arryDlrIds;


            // Each row is one configuration whose full dealer list replaces what is stored for it.
            foreach (DataRow uDataRow in dtPriority.Rows)
            {     //取得需要修改的车辆信息
                dicParamNew["CAR_BRAND_CODE"] = uDataRow["CAR_BRAND_CODE"].ToString();
                dicParamNew["CAR_CONFIG_ID"] = uDataRow["CAR_CONFIG_ID"].ToString();
                dicParamNew["DLR_IDS"] = uDataRow["DLR_IDS"].ToString();

                //专营店
                iDlrIds = new List<string>();
                if (!string.IsNullOrEmpty(dicParamNew["DLR_IDS"]))
                {
                    // Quotes are stripped and the list split on commas, with blanks and repeats
                    // dropped; for example "'D1','D2',D1," becomes D1 and D2.
                    sDlrIds = dicParamNew["DLR_IDS"].ToString().Replace("'", "");
                    arryDlrIds = sDlrIds.Split(',');
                    foreach (string n in arryDlrIds)
                    {
                        if (n != "" && !iDlrIds.Contains(n)) iDlrIds.Add(n);//专营店id
                    }
                }

                //插入日志表
                if (iDlrIds.Count > 1)
                {
                    for (int j = 0; j < iDlrIds.Count; j++)
                    {
                        dicParamNew["DLR_ID"] = iDlrIds[j];
                        // Copies the currently stored priority row for this configuration and
                        // dealer into the log table unchanged, so it must run before the delete
                        // below.
                        string sqlLog = @"INSERT INTO T_VE_DB_CAR_CONFIG_PRI_LOG (
                          CONFIG_PRIORITY_ID /*车型配置优先ID*/,
                          DLR_ID /*专营店ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/
                          )
                          SELECT
                          CONFIG_PRIORITY_ID /*车型配置优先ID*/,
                          DLR_ID /*专营店ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID
                          FROM T_VE_DB_CAR_CONFIG_PRIORITY WHERE 1=1
                          AND CAR_CONFIG_ID=@CAR_CONFIG_ID
AND  dlr_id=@DLR_ID";

                        // The trailing names are the parameters this statement uses, taken from
                        // the shared dictionary.
                        SqlQueryParser.Update(sqlLog, dicParamNew, tran, "CAR_CONFIG_ID", "DLR_ID");

                    }

                }
                //删除自己输入车型配置对应的专营店
                string sql = @"DELETE FROM T_VE_DB_CAR_CONFIG_PRIORITY WHERE 1=1
                                     AND CAR_CONFIG_ID=@CAR_CONFIG_ID";
                SqlQueryParser.Update(sql, dicParamNew, tran, "CAR_CONFIG_ID");


                //重新插入数据
                for (int j = 0; j < iDlrIds.Count; j++)
                {
                    dicParamNew["DLR_ID"] = iDlrIds[j];
                    // Each dealer gets a new row with database-generated IDs for both the key and
                    // the concurrency field, the user as creator and modifier, the current time
                    // for both dates, and the enable flag set to '1'.
                    string sql2 = @" INSERT INTO T_VE_DB_CAR_CONFIG_PRIORITY (
                             CONFIG_PRIORITY_ID /*车型配置优先ID*/,
                             DLR_ID /*专营店ID*/,
                             CAR_CONFIG_ID /*车型配置ID*/,
                             CREATOR /*创建人*/,
                             CREATED_DATE /*创建时间*/,
                             MODIFIER /*最后更新人员*/,
                             LAST_UPDATED_DATE /*最后更新时间*/,
                             IS_ENABLE /*是否可用*/,
                             UPDATE_CONTROL_ID /*并发控制字段*/
                        )
                         VALUES(
                             SYS_GUID(),
                             @DLR_ID,
                             @CAR_CONFIG_ID,
                             @USER_ID,
                             SYSDATE,
                             @USER_ID,
                             SYSDATE,
                             '1',
                             SYS_GUID()
                        )";

                    int Result = SqlQueryParser.Update(sql2, dicParamNew, tran, "DLR_ID", "CAR_CONFIG_ID", "USER_ID");
                }
            }

        }
        #endregion
    }
}
