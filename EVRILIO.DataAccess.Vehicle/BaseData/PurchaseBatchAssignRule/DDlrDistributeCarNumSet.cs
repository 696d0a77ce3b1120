/*
 * Reads and writes per-dealer, per-base-series allocation counts (EACH_NUM) in
 * T_VE_DB_ASSIGN_NUM_BY_ORG. Both list queries join dealer sale-brand rows to base series of the
 * same brand and LEFT JOIN the enabled setting, so a dealer/series pair without a setting still
 * appears with null setting columns. One list query returns a DataTable and the other a paged
 * dictionary. Writes update one enabled row or insert one row; SaveQuanBu deletes the enabled rows
 * matching the filters and then bulk-inserts fresh rows, passing the same transaction to both
 * statements. Existence checks count rows either with inline SQL or with a configured statement
 * located under PATHsql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
    public class DDlrDistributeCarNumSet
    {
        /// <summary>
        /// Path prefix for configured SQL statements. DlrDistributeCarNumSetExists appends a
        /// statement name to it and hands the full path to DBHelper.QueryDataFromConfig.
        /// </summary>
        private string PATHsql = "CYVATRA/整车管理/基础数据/车辆分配/专营店按店分配台数设置/";
        /// <summary>
        /// 查询专营店分配台数设置列表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrDistributeCarNumSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // IS_SELECTED is a constant '0' on every row. ASSIGN_NUM_BY_ORG_ID, EACH_NUM and
            // LAST_UPDATED_DATE come from the LEFT JOINed D, so they are null where the dealer has
            // no enabled setting for that base series. Only view rows with ORG_TYPE '1' or '3' and
            // enabled series of the dealer's sale brand are listed.
            query.Sql(@"
                        SELECT '0' IS_SELECTED,
                               N.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                               N.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                               N.AREA_NAME,
                               N.BIG_AREA_NAME,
                               N.SMALL_AREA_NAME,
                               N.PROVINCE_NAME,
                               N.CITY_NAME,
                               N.DLR_SHORT_NAME,   
                               N.CITY_ID, 
                               N.DLR_ID,
                               G.BASE_SERIES_ID,
                               G.BASE_CAR_SERIES_CN || '/' || G.BASE_SERIES_CODE BASE_SERIES_CNCODE,
                               D.ASSIGN_NUM_BY_ORG_ID,
                               D.EACH_NUM,
                               D.LAST_UPDATED_DATE
                          FROM V_CYVATRA_DLR_SALE_BRAND_INFO N
                         INNER JOIN T_MDM_VE_BASE_SERIES G ON N.IS_ENABLE = '1'
                                                          AND G.IS_ENABLE = '1'
                                                          AND N.CAR_SALE_BRAND_CODE =  G.CAR_BRAND_CODE
                                                          AND N.ORG_TYPE IN ('1','3')
                          LEFT JOIN T_VE_DB_ASSIGN_NUM_BY_ORG D ON N.DLR_ID = D.DLR_ID
                                                               AND N.CAR_SALE_BRAND_CODE =
                                                                   D.CAR_BRAND_CODE
                                                               AND D.Car_Config_Id =
                                                                   G.Base_Series_Id
                                                               AND D.IS_ENABLE = '1'
                                                            WHERE 1=1
                        ");
           
            // Each ID-list filter is added only when its key exists with a non-empty value. The
            // list is turned into SQL text by StringHelper.GetQueryConditionUseOr and appended to
            // the statement, rather than being bound like @CAR_BRAND_CODE.
            if (dicParam.ContainsKey("CITY_IDS") && dicParam["CITY_IDS"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CITY_IDS"], "N.CITY_ID", 600));
            }
            // The brand condition is the only one bound as a parameter. Its value comes from the
            // CAR_BRAND_CODE entry of dicParam.
            query.Sql("CAR_BRAND_CODE", "   AND N.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE     ", DbDataType.String);
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "N.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && dicParam["BASE_SERIES_IDS"].ToString() != "")
            {
                // Base series IDs are matched against G.Base_Series_Id, which is the same value
                // the settings table stores in CAR_CONFIG_ID.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"], "G.Base_Series_Id", 600));
            }
            // Rows are ordered by brand, then area, big area, small area, province, city and
            // dealer short name. The clause sets no order for the series rows within one dealer.
            query.Sql(@" ORDER BY N.CAR_SALE_BRAND_CODE,          
                                  N.AREA_NAME,
                                  N.BIG_AREA_NAME,
                                  N.SMALL_AREA_NAME,
                                  N.PROVINCE_NAME,
                                  N.CITY_NAME,
                                  N.DLR_SHORT_NAME");
            return query.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店分配台数设置列表(返回DataTable和Page对象)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrDistributeCarNumSets(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // This is the same SELECT, filters and ordering as QueryDlrDistributeCarNumSet, so a
            // change to one should be made to both to keep the two results alike.
            query.Sql(@"
                        SELECT '0' IS_SELECTED,
                               N.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                               N.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                               N.AREA_NAME,
                               N.BIG_AREA_NAME,
                               N.SMALL_AREA_NAME,
                               N.PROVINCE_NAME,
                               N.CITY_NAME,
                               N.DLR_SHORT_NAME,   
                               N.CITY_ID, 
                               N.DLR_ID,
                               G.BASE_SERIES_ID,
                               G.BASE_CAR_SERIES_CN || '/' || G.BASE_SERIES_CODE BASE_SERIES_CNCODE,
                               D.ASSIGN_NUM_BY_ORG_ID,
                               D.EACH_NUM,
                               D.LAST_UPDATED_DATE
                          FROM V_CYVATRA_DLR_SALE_BRAND_INFO N
                         INNER JOIN T_MDM_VE_BASE_SERIES G ON N.IS_ENABLE = '1'
                                                          AND G.IS_ENABLE = '1'
                                                          AND N.CAR_SALE_BRAND_CODE =  G.CAR_BRAND_CODE
                                                          AND N.ORG_TYPE IN ('1','3')
                          LEFT JOIN T_VE_DB_ASSIGN_NUM_BY_ORG D ON N.DLR_ID = D.DLR_ID
                                                               AND N.CAR_SALE_BRAND_CODE =
                                                                   D.CAR_BRAND_CODE
                                                               AND D.Car_Config_Id =
                                                                   G.Base_Series_Id
                                                               AND D.IS_ENABLE = '1'
                                                            WHERE 1=1
                        ");
            if (dicParam.ContainsKey("CITY_IDS") && dicParam["CITY_IDS"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CITY_IDS"], "N.CITY_ID", 600));
            }
            query.Sql("CAR_BRAND_CODE", "   AND N.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE     ", DbDataType.String);
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "N.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && dicParam["BASE_SERIES_IDS"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"], "G.Base_Series_Id", 600));
            }
            query.Sql(@" ORDER BY N.CAR_SALE_BRAND_CODE,          
                                  N.AREA_NAME,
                                  N.BIG_AREA_NAME,
                                  N.SMALL_AREA_NAME,
                                  N.PROVINCE_NAME,
                                  N.CITY_NAME,
                                  N.DLR_SHORT_NAME");
            // Paging is left to SqlQueryParser.QueryPage, which receives only dicParam and so must
            // find its paging inputs there next to the filter values.
            IDictionary<string, object> pres = query.QueryPage(dicParam);
            return pres;
        }
        
        /// <summary>
        /// 专营店分配台数设置是否存在
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool DlrDistributeCarNumSetExist(IDictionary<string, string> dicData, DbTransaction tran)
        {
            SqlQueryParser query = new SqlQueryParser();
            // The WHERE clause is built from separate fragments. The DLR_ID and BASE_SERIES_ID
            // pieces are tied to those keys, so dicData needs both for the text to read WHERE
            // DLR_ID=... AND CAR_CONFIG_ID=... AND IS_ENABLE='1'.
            query.Sql(@" SELECT COUNT(1) FROM 
                                                      T_VE_DB_ASSIGN_NUM_BY_ORG   /*基准车系ID*/
                                            ");
            query.Sql("DLR_ID", @"          WHERE DLR_ID=@DLR_ID", DbDataType.String);
            query.Sql(@"          AND
                                            ");
            query.Sql("BASE_SERIES_ID", @"          CAR_CONFIG_ID=@BASE_SERIES_ID    /*基准车系*/", DbDataType.String);
            query.Sql(@"          AND 
                                                      IS_ENABLE='1'
                                            ");
            // True only when the count is exactly one. A count of 0 returns false, and so does a
            // duplicate count such as 2.
            return query.Query(dicData).Rows[0][0].ToString() == "1";
        }

        /// <summary>
        /// 判断专营店是否有按店分配限制(已将此逻辑放入服务判断，此方法废弃)
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool DlrDistributeCarNumSetExists(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // The SQL is not written here. It is loaded by DBHelper.QueryDataFromConfig from
            // PATHsql plus this fixed statement name, and it runs with the given transaction.
            string pathsql = PATHsql + "判断专营店是否设置按店分配台数限制";
            DataTable dt = DBHelper.QueryDataFromConfig(pathsql, dicData, tran);
            // Unlike DlrDistributeCarNumSetExist, any count above zero returns true, so 2 gives
            // true here. int.Parse throws if the first cell is not an integer string.
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// 修改专营店分配台数设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int UpdateDlrDistributeCarNumSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A transaction is required, and the method throws before touching the table when none
            // is given.
            if (tran == null)
            {
                throw (new DataAccessException("事物为空"));
            }

            #region 修改专营店分配台数设置
            // The statement matches the enabled row by DLR_ID and by CAR_CONFIG_ID, which is bound
            // from BASE_SERIES_ID. It rewrites EACH_NUM, brand and modifier, and stamps
            // LAST_UPDATED_DATE and a new UPDATE_CONTROL_ID. The string array names the dicParam
            // keys behind each @ parameter in the statement. The int from SqlQueryParser.Update is
            // returned unchanged.
            int flag = SqlQueryParser.Update(@"UPDATE T_VE_DB_ASSIGN_NUM_BY_ORG R
              SET 
              R.EACH_NUM=@EACH_NUM,
              R.CAR_BRAND_CODE=@CAR_BRAND_CODE,
              R.MODIFIER=@USER_ID,
              R.LAST_UPDATED_DATE=SYSTIMESTAMP,
              R.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE 
              R.IS_ENABLE='1'
              AND
              R.DLR_ID=@DLR_ID
              AND 
              R.CAR_CONFIG_ID=@BASE_SERIES_ID", dicParam, tran, new string[] { "EACH_NUM", "CAR_BRAND_CODE", "USER_ID", "DLR_ID", "BASE_SERIES_ID" });
            return flag;
            #endregion
        }
        /// <summary>
        /// 保存专营店分配台数设置(全部)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveQuanBu(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //删除
            List<string> list = new List<string>();
            // Delete phase. list and dictParaQuery collect only the parameters bound in the
            // DELETE, so CAR_BRAND_CODE is added to them only when a non-empty brand is given.
            IDictionary<string, object> dictParaQuery = new Dictionary<string, object>();
            StringBuilder querySelect = new StringBuilder();
            querySelect.Append(@"
                    DELETE FROM  T_VE_DB_ASSIGN_NUM_BY_ORG  R
                    WHERE 1=1
                    AND      R.IS_ENABLE='1'
                   ");
            // Every filter here is optional. With no brand, city, dealer or series given, the
            // DELETE removes every enabled row in the table.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                list.Add("CAR_BRAND_CODE");
                dictParaQuery.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString());
                querySelect.Append(" AND   R.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicParam.ContainsKey("CITY_IDS") && !string.IsNullOrEmpty(dicParam["CITY_IDS"].ToString()))
            {
                // R is narrowed by city through a subquery that picks the dealers in those cities
                // from the sale-brand view.
                querySelect.Append(" AND R.DLR_ID IN (SELECT N.DLR_ID FROM V_CYVATRA_DLR_SALE_BRAND_INFO N WHERE 1=1 " + StringHelper.GetQueryConditionUseOr(dicParam["CITY_IDS"], "N.CITY_ID", 600) + ")");
            }
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                querySelect.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "  R.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"].ToString()))
            {
                querySelect.Append(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"], "r.car_config_id", 600));
            }
            string[] sArr = list.ToArray();
            int res = SqlQueryParser.Update(querySelect.ToString(), dictParaQuery, tran, sArr);
            //插入
            StringBuilder sqlSave = new StringBuilder();
            // dictParaQuery is cleared and reused, so the INSERT binds only EACH_NUM, USER_ID and
            // CAR_BRAND_CODE.
            dictParaQuery.Clear();
            List<string> listSave = new List<string>();
            // Insert phase. One row is produced for each dealer/base-series pair of the same brand
            // in the view, with a new sys_guid ID, EACH_NUM converted by to_number, and USER_ID as
            // both creator and modifier. Unlike the list queries, this join puts no condition on
            // N.ORG_TYPE.
            sqlSave.Append(@"   INSERT INTO T_VE_DB_ASSIGN_NUM_BY_ORG R (
ASSIGN_NUM_BY_ORG_ID,
              R.DLR_ID,
              R.CAR_CONFIG_ID,
              R.EACH_NUM,
              R.CAR_BRAND_CODE,
              R.MODIFIER,
              R.CREATOR
              )
         SELECT sys_guid() as ASSIGN_NUM_BY_ORG_ID,
               N.DLR_ID,
                G.BASE_SERIES_ID as CAR_CONFIG_ID,
               to_number(@EACH_NUM) AS EACH_NUM,
                N.CAR_SALE_BRAND_CODE as CAR_BRAND_CODE,
                @USER_ID AS MODIFIER,
                   @USER_ID AS CREATOR
           FROM V_CYVATRA_DLR_SALE_BRAND_INFO N
          INNER JOIN T_MDM_VE_BASE_SERIES G ON N.IS_ENABLE = '1'
                                           AND G.IS_ENABLE = '1'
                                           AND N.CAR_SALE_BRAND_CODE =
                                               G.CAR_BRAND_CODE
          WHERE 1 = 1    ");
            listSave.Add("EACH_NUM");
            // EACH_NUM, USER_ID and CAR_BRAND_CODE are read through the indexer, so each must be
            // in dicParam or the lookup throws KeyNotFoundException. The brand is required here
            // although the delete treats it as optional.
            dictParaQuery["EACH_NUM"] = dicParam["EACH_NUM"].ToString();
            listSave.Add("USER_ID");
            dictParaQuery["USER_ID"] = dicParam["USER_ID"].ToString();
            // These filters repeat the delete's city, dealer and series filters, so the insert
            // re-creates rows for the dealers and series the delete targeted. For example, DLR_IDS
            // "A,B" with brand X removes A's and B's enabled brand-X rows and then inserts one row
            // per brand-X base series for each of them.
            if (dicParam.ContainsKey("CITY_IDS") && dicParam["CITY_IDS"].ToString() != "")
            {
                sqlSave.Append(StringHelper.GetQueryConditionUseOr(dicParam["CITY_IDS"], "N.CITY_ID", 600));
            }
            listSave.Add("CAR_BRAND_CODE");
            dictParaQuery["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            sqlSave.Append("   AND N.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE     ");
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlSave.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "N.DLR_ID", 600));

            }
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && dicParam["BASE_SERIES_IDS"].ToString() != "")
            {
                sqlSave.Append(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"], "G.Base_Series_Id", 600));
            }
            // The ORDER BY only affects the order in which the SELECT feeds the insert, not which
            // rows are inserted.
            sqlSave.Append(@" ORDER BY N.CAR_SALE_BRAND_CODE,          
                                  N.AREA_NAME,
                                  N.BIG_AREA_NAME,
                                  N.SMALL_AREA_NAME,
                                  N.PROVINCE_NAME,
                                  N.CITY_NAME,
                                  N.DLR_SHORT_NAME");
            string[] sArrsave = listSave.ToArray();
            // Only this INSERT's result is returned, and the DELETE's result in res is not
            // included.
            int resSave = SqlQueryParser.Update(sqlSave.ToString(), dictParaQuery, tran, sArrsave);
            return resSave;
        }
        /// <summary>
        /// 保存专营店分配台数设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SaveDlrDistributeCarNumSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查传入参数的合法性
            // Every missing required field is collected into one message, one line each, before a
            // single throw. For example, empty DLR_ID and EACH_NUM give two lines. CAR_BRAND_CODE
            // and BASE_SERIES_ID are bound below but are not checked here.
            StringBuilder strParaCheck = new StringBuilder();
            if (!dicParam.ContainsKey("DLR_ID")
                || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strParaCheck.Append("专营店ID[DLR_ID]不能为空;");
                strParaCheck.Append("\n");
            }

            if (!dicParam.ContainsKey("USER_ID")
                || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                strParaCheck.Append("操作人[USER_ID]不能为空;");
                strParaCheck.Append("\n");
            }
            if (!dicParam.ContainsKey("EACH_NUM")
                || string.IsNullOrEmpty(dicParam["EACH_NUM"]))
            {
                strParaCheck.Append("每轮分配台数[EACH_NUM]不能为空;");
                strParaCheck.Append("\n");
            }

            if (strParaCheck.Length > 0)
            {
                throw (new DataAccessException(strParaCheck.ToString()));
            }
            #endregion

            #region  插入专营店分配台数设置
            // Inserts one enabled row with fresh SYS_GUID values for the ID and UPDATE_CONTROL_ID,
            // and USER_ID as both creator and modifier. No check for an existing enabled row for
            // the same dealer and series is made here. DlrDistributeCarNumSetExist can tell
            // whether UpdateDlrDistributeCarNumSet applies instead.
            int query = SqlQueryParser.Update(@"             INSERT INTO 
                             T_VE_DB_ASSIGN_NUM_BY_ORG
                            (
                             ASSIGN_NUM_BY_ORG_ID /*专营店按店分配台数设置ID*/,
                             DLR_ID /*专营店ID*/,
                             EACH_NUM /*每轮分配台数*/,
                             CAR_BRAND_CODE /*品牌编码*/,
                             CREATOR /*创建人*/,
                             CREATED_DATE /*创建时间*/,
                             MODIFIER /*最后更新人员*/,
                             LAST_UPDATED_DATE /*最后更新时间*/,
                             IS_ENABLE /*是否可用*/,
                             CAR_CONFIG_ID /*车系ID*/,
                             UPDATE_CONTROL_ID /*并发控制字段*/
                        )
                         VALUES(
                            SYS_GUID(),
                             @DLR_ID,
                             @EACH_NUM,
                             @CAR_BRAND_CODE,
                             @USER_ID,
                              systimestamp,
                             @USER_ID,
                              systimestamp,
                             '1',
                             @BASE_SERIES_ID,
                            SYS_GUID()
                        )", dicParam, tran, new string[] { "DLR_ID", "EACH_NUM", "CAR_BRAND_CODE", "USER_ID", "BASE_SERIES_ID" });
            // The int from Update is returned as text, so 1 becomes "1".
            return query.ToString();
            #endregion
        }


        /// <summary>
        /// 按组织查询是否演示按店分配占用台数
        /// </summary>
        /// <param name="dicParam"></param>
        ///  <param name="tran"></param> 
        /// <returns></returns>
        public DataTable QueryByOrg(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Counts rows for the dealer whatever their IS_ENABLE value, narrowed further by
            // series and brand. The result is a one-row table with the column COUNTS.
            query.Sql("DLR_ID",@"SELECT COUNT(1) COUNTS FROM T_VE_DB_ASSIGN_NUM_BY_ORG G WHERE G.DLR_ID=@DLR_ID ", DbDataType.String);
            query.Sql("BASE_SERIES_ID"," AND G.CAR_CONFIG_ID=@BASE_SERIES_ID", DbDataType.String);
            query.Sql("CAR_BRAND_CODE", " AND G.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
            // Unlike the two list queries, this method passes tran through to Query.
            return query.Query(dicParam, tran);
        }
    }
}
