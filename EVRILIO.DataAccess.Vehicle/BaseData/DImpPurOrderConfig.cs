/*
 * Maintains, per car configuration and brand, the enabled rows of T_VE_DB_IMPORTANT_CARTYPE that
 * record whether exterior and interior colour must be chosen, and reads them back. Saving runs
 * inside the caller's transaction. Each submitted row may first archive and delete the stored row
 * it was read from, matched by its id and concurrency token, and then a fresh row is inserted with
 * a new id and token. The query method lists the brand's enabled configurations with any matching
 * flag row left-joined on, which supplies the IMPORTANT_CARTYPE_ID and UPDATE_CONTROL_ID columns
 * the save path matches on. The two check methods look up one configuration's flag row and return
 * a 1/0 marker plus a message, with all SQL built and run through SqlQueryParser using named
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DImpPurOrderConfig
    {
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/采购类/特殊采购单车型查询设置/";
        /// <summary>
        /// 保存特殊采购单车型时间范围限制
        /// </summary>
        /// <param name="dicPara"></param>
        public void SaveImportantPurOrderConfig(DbTransaction tran, IDictionary<string, object> dicPara)
        {
            // Rows of the IMPORTANTCARTYPE table are handled one at a time: validated, optionally
            // replaced (logged, then deleted), checked for a remaining duplicate, then inserted.
            // The first failing row throws, and the work already done for earlier rows stays in
            // the caller's transaction.
            SqlQueryParser spUtil;
            // The cast throws if the entry is not a DataTable, and a standard Dictionary throws
            // KeyNotFoundException if the key is absent; the null check below covers only a null
            // value.
            DataTable dt = (DataTable)dicPara["IMPORTANTCARTYPE"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("特殊采购单车型确认时间范围DataTable不存在");
            }

            // A null USER_ID value would throw from ToString before the emptiness test. This id is
            // stamped as creator, modifier and log modifier for every row.
            if (string.IsNullOrEmpty(dicPara["USER_ID"].ToString()))
            {
                throw new DataAccessException("传入当前登录用户ID不能为空！");
            }

            string strSql = string.Empty;
            // dicUpdate is reused as the parameter bag for every row, so keys written for one row,
            // such as IMPORTANT_CARTYPE_ID and CREATED_DATE, stay in it until the next row
            // overwrites them.
            IDictionary<string, string> dicUpdate
                = ObjectExtentions.DicConstructWithChange(dicPara);
            DataTable dataQuery = null;

            IDictionary<string, string> dicOldData;
            int numRes, i;
            string strsql;
            int affect;


            foreach (DataRow row in dt.Rows)
            {
                // A DBNull cell converts to an empty string, so a null cell fails this check the
                // same way a blank one does.
                if (string.IsNullOrEmpty(row["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("CAR_CONFIG_ID不存在");
                }

                if (string.IsNullOrEmpty(row["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("CAR_BRAND_CODE参数不存在");
                }

                // Config id and brand are set before the lookups below, which filter on exactly
                // these two keys.
                dicUpdate["CAR_CONFIG_ID"] = row["CAR_CONFIG_ID"].ToString();
                dicUpdate["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();

                dicUpdate["USER_ID"] = dicPara["USER_ID"].ToString();



                //1.查询是否已存在，如果存在直接删除，不存在直接插入
                if (!string.IsNullOrEmpty(row["IMPORTANT_CARTYPE_ID"].ToString()) && !string.IsNullOrEmpty(row["UPDATE_CONTROL_ID"].ToString()))
                {
                    spUtil = new SqlQueryParser();
                    spUtil.Sql(
                        @"SELECT B.IMPORTANT_CARTYPE_ID,
                                       B.CREATOR,
                                       B.CREATED_DATE,
                                       B.UPDATE_CONTROL_ID
                                  FROM T_VE_DB_IMPORTANT_CARTYPE B
                                 WHERE B.IS_ENABLE = '1'");
                    spUtil.Sql("CAR_CONFIG_ID", "   AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID");
                    spUtil.Sql("CAR_BRAND_CODE", "    AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                    dataQuery = spUtil.Query(dicUpdate, tran);
                    if (dataQuery != null && dataQuery.Rows.Count > 0)
                    {
                        dicOldData = new Dictionary<string, string>();
                        // The log and delete statements are keyed on the id and token from the
                        // submitted row, not on the looked-up row's columns, so each pass targets
                        // the same stored record.
                        for (i = 0; i < dataQuery.Rows.Count; i++)
                        {
                            dicOldData.Clear();
                            dicOldData.Add("IMPORTANT_CARTYPE_ID", row["IMPORTANT_CARTYPE_ID"].ToString());
                            dicOldData.Add("UPDATE_CONTROL_ID", row["UPDATE_CONTROL_ID"].ToString());
                            dicOldData.Add("USER_ID", dicUpdate["USER_ID"]);

                            //记录日志
                            numRes = 0;
                            // Copies the stored row into the log table, replacing modifier and
                            // update time with the current user and SYSDATE, before the row is
                            // deleted.
                            strsql = @"INSERT INTO  T_VE_DB_IMPORTANT_CARTYPE_LOG A 	/*特殊采购单车型配置日志表*/
                                    (
	                                     A.IMPORTANT_CARTYPE_ID,
	                                     A.CAR_CONFIG_ID,
	                                     A.ISCOLOR,
	                                     A.ISINCOLOR,
	                                     A.CAR_BRAND_CODE,
	                                     A.CREATOR,
	                                     A.CREATED_DATE,
	                                     A.MODIFIER,
	                                     A.LAST_UPDATED_DATE,
	                                     A.IS_ENABLE,
	                                     A.SDP_USER_ID,
	                                     A.SDP_ORG_ID,
	                                     A.UPDATE_CONTROL_ID
                                    )
                                   SELECT 	 A.IMPORTANT_CARTYPE_ID,	/*特殊采购单车型配置ID*/
	                                   A.CAR_CONFIG_ID,	/*车型配置ID*/
	                                   A.ISCOLOR,	/*是否颜色必选*/
	                                   A.ISINCOLOR,	/*是否内饰色必选*/
	                                   A.CAR_BRAND_CODE,	/*品牌编码*/
	                                   A.CREATOR,	/*创建人*/
	                                   A.CREATED_DATE,	/*创建时间*/
                                        @USER_ID,	/*最后更新人员*/
	                                   SYSDATE,	/*最后更新时间*/
	                                   A.IS_ENABLE,	/*是否可用*/
	                                   A.SDP_USER_ID,	/*SDP用户ID*/
	                                   A.SDP_ORG_ID,	/*SDP组织ID*/
	                                   A.UPDATE_CONTROL_ID	/*并发控制字段*/
                                  FROM  T_VE_DB_IMPORTANT_CARTYPE A 	/*特殊采购单车型配置表*/
                                    WHERE A.IMPORTANT_CARTYPE_ID=@IMPORTANT_CARTYPE_ID 
                                        AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";

                            numRes = SqlQueryParser.Update(strsql, dicOldData, tran, "IMPORTANT_CARTYPE_ID",
                                "UPDATE_CONTROL_ID", "USER_ID");
                            // Zero rows copied means no stored row still has this id with this
                            // UPDATE_CONTROL_ID, so the record was changed or removed after the
                            // caller read it, and the save is aborted.
                            if (numRes <= 0)
                            {
                                throw new ConcurrencyException("记录特殊采购单车型限制时间范围日志失败！");
                            }

                            //删除数据
                            strsql = @" DELETE FROM T_VE_DB_IMPORTANT_CARTYPE A 
                                WHERE A.IMPORTANT_CARTYPE_ID=@IMPORTANT_CARTYPE_ID 
                                AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";
                            numRes = SqlQueryParser.Update(strsql, dicOldData, tran, "IMPORTANT_CARTYPE_ID",
                                "UPDATE_CONTROL_ID");

                            // The order log-then-delete matters: deleting first would leave
                            // nothing for the INSERT ... SELECT to copy.
                            if (numRes <= 0)
                            {
                                throw new ConcurrencyException("删除特殊采购单车型设置失败！");
                            }
                        }
                    }
                }

                //2.插入新的数据
                spUtil = new SqlQueryParser();
                // After any delete, an enabled row still present for this config and brand counts
                // as a duplicate, and the save stops rather than create a second one.
                spUtil.Sql(
                    @"SELECT B.IMPORTANT_CARTYPE_ID,
                                       B.CREATOR,
                                       B.CREATED_DATE,
                                       B.UPDATE_CONTROL_ID
                                  FROM T_VE_DB_IMPORTANT_CARTYPE B
                                 WHERE B.IS_ENABLE = '1'");
                spUtil.Sql("CAR_CONFIG_ID", "   AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID");
                spUtil.Sql("CAR_BRAND_CODE", "    AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");

                dataQuery = spUtil.Query(dicUpdate, tran);
                if (dataQuery != null && dataQuery.Rows.Count > 0)
                {
                    throw new ConcurrencyException("特殊采购单车型数据重复！");
                }


                // A new GUID is generated for every insert, so a replaced record gets a different
                // IMPORTANT_CARTYPE_ID from the one it replaced.
                dicUpdate["IMPORTANT_CARTYPE_ID"] = StringHelper.GetGUID();
                // Written in the 'YYYY-MM-DD HH24:MI:SS' form the SQL parses it with, whatever the
                // current culture.
                dicUpdate["CREATED_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                dicUpdate["CAR_CONFIG_ID"] = row["CAR_CONFIG_ID"].ToString();
                dicUpdate["ISCOLOR"] = row["ISCOLOR"].ToString();
                dicUpdate["ISINCOLOR"] = row["ISINCOLOR"].ToString();

                // Flags arrive either as boolean text or as 1/0. Only the exact strings "True" and
                // "1" map to "1", so "true", "False", an empty cell or DBNull all store "0".
                if (dicUpdate["ISCOLOR"] == "True" || dicUpdate["ISCOLOR"] == "1")
                {
                    dicUpdate["ISCOLOR"] = "1";
                }
                else
                {
                    dicUpdate["ISCOLOR"] = "0";
                }

                if (dicUpdate["ISINCOLOR"] == "True" || dicUpdate["ISINCOLOR"] == "1")
                {
                    dicUpdate["ISINCOLOR"] = "1";
                }
                else
                {
                    dicUpdate["ISINCOLOR"] = "0";
                }

                dicUpdate["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString();
                dicUpdate["USER_ID"] = dicPara["USER_ID"].ToString();
                dicUpdate["IS_ENABLE"] = "1";


                affect = 0;
                // UPDATE_CONTROL_ID is filled by SYS_GUID() in the database, giving each inserted
                // row a fresh token that a later replacement must present; CREATOR and MODIFIER
                // both take USER_ID.
                strsql = @" INSERT INTO  T_VE_DB_IMPORTANT_CARTYPE	/**/
                          (
	                          IMPORTANT_CARTYPE_ID,
	                          CAR_CONFIG_ID,
	                          CAR_BRAND_CODE,
                            ISCOLOR,
                            ISINCOLOR,
	                          CREATOR,
	                          CREATED_DATE,
	                          MODIFIER,
	                          LAST_UPDATED_DATE,
	                          IS_ENABLE,
	                          UPDATE_CONTROL_ID
                          )
                          VALUES
                          (
	                          @IMPORTANT_CARTYPE_ID,	/*IMPORTANT_CARTYPE_ID:特殊采购单车型设置ID*/
	                         @CAR_CONFIG_ID,	/*CAR_CONFIG_ID:车型配置ID*/
                             @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	                         @ISCOLOR,	/*ISCOLOR:是否颜色必须选择*/
	                         @ISINCOLOR,	/*ISINCOLOR:是否内饰色必须选择*/	        
	                         @USER_ID,	/*CREATOR:创建人*/
	                           TO_DATE(@CREATED_DATE,'YYYY-MM-DD HH24:MI:SS'),	            /*CREATED_DATE:创建时间*/
	                          @USER_ID,	/*MODIFIER:最后更新人员*/
	                          SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                          @IS_ENABLE,	/* 0:停用 1：启用*/
	                          SYS_GUID())	/*UPDATE_CONTROL_ID:并发控制字段*/";

                // The names after the transaction correspond to the @ placeholders in the
                // statement; a non-positive count is treated as a failed save.
                affect = SqlQueryParser.Update(strsql, dicUpdate, tran
                    , "IMPORTANT_CARTYPE_ID", "CAR_CONFIG_ID",  "CAR_BRAND_CODE",
                    "ISCOLOR", "ISINCOLOR", "USER_ID", "CREATED_DATE",
                    "USER_ID", "IS_ENABLE");

                if (affect <= 0)
                {
                    throw new ConcurrencyException("保存特殊采购单车型设置失败！");
                }
            }

        }

        /// <summary>
        /// 查询特殊采购单车型设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryImportantPurOrderConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // With CLUDENONSUPPLY equal to "1", the results are later limited to supply status SP
            // or PR. The SUPPLY_STATUS entry is written into the caller's dictionary either way,
            // before the brand check below can throw.
            if (dicParam.ContainsKey("CLUDENONSUPPLY") && !string.IsNullOrEmpty(dicParam["CLUDENONSUPPLY"]) && dicParam["CLUDENONSUPPLY"].ToString() == "1")
            {
                dicParam["SUPPLY_STATUS"] = "'SP','PR'";
            }
            else
            {
                dicParam["SUPPLY_STATUS"] = string.Empty;
            }

            // The brand code is mandatory because it appears both in the join condition and in the
            // WHERE filter below.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }


            SqlQueryParser spUtil = new SqlQueryParser();
            // The LEFT JOIN keeps each enabled configuration of the brand even without a flag row;
            // for those, ISCOLOR, ISINCOLOR, UPDATE_CONTROL_ID and IMPORTANT_CARTYPE_ID come back
            // null.
            spUtil.Sql(
                    @"  SELECT AA.BASE_SERIES_ID, /*基准车系ID*/
                                         AA.BASE_CAR_SERIES_CN, /*基准车系中文名*/
                                         AA.CAR_SERIES_CNCODE,
                                         AA.BASE_CAR_SERIES_CNCODE,       
                                         AA.CAR_SERIES_ID, /*车系ID*/
                                         AA.CAR_SERIES_CN, /*车系中文名*/
                                          AA.SMALL_CAR_TYPE_CODE,                
                                         AA.CAR_CONFIG_ID,
                                         AA.CAR_CONFIG_CODE,
                                         BB.ISCOLOR,
                                         BB.ISINCOLOR,
                                         AA.CAR_BRAND_CODE,
                                         B.CAR_BRAND_CN,
                                         BB.UPDATE_CONTROL_ID,
                                         BB.IMPORTANT_CARTYPE_ID
                                    FROM V_VE_BASE_CARTYPECONFIG AA
                                   INNER JOIN T_MDM_CAR_BRAND B ON AA.CAR_BRAND_CODE = B.CAR_BRAND_CODE AND 
                                   B.IS_ENABLE = '1' AND AA.IS_ENABLE = '1'
                                   LEFT JOIN  T_VE_DB_IMPORTANT_CARTYPE  BB
                                 
                        ");
            // This fragment supplies the ON clause of the LEFT JOIN opened above, so without it
            // the statement has no join condition.
            spUtil.Sql("CAR_BRAND_CODE"
              , "            ON AA.CAR_CONFIG_ID = BB.CAR_CONFIG_ID AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE AND BB.IS_ENABLE = '1'");
            spUtil.Sql(@"         
                                  WHERE 1=1 
                        ");

            spUtil.Sql("CAR_BRAND_CODE"
           , "            AND  AA.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            // The id list is inlined as quoted literals rather than parameters; doubling each
            // single quote keeps a value inside its literal.
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && dicParam["CAR_CONFIG_IDS"] != null && dicParam["CAR_CONFIG_IDS"].ToString() != "")
            {
                var Para = dicParam["CAR_CONFIG_IDS"].Split(',');
                spUtil.Sql(" AND  AA.CAR_CONFIG_ID IN (");
                for (int i = 0; i < Para.Length; i++)
                {
                    // Every id but the last ends with a comma, and the last closes the list. For
                    // example, "A1,B'2" yields IN ('A1','B''2'), and an empty segment, as in
                    // "A1,,B2", becomes ''.
                    if (i < Para.Length - 1)
                        spUtil.Sql("'" + Para[i].ToString().Replace("'", "''") + "',");
                    else spUtil.Sql("'" + Para[i].ToString().Replace("'", "''") + "')");
                }
            }

            if (dicParam.ContainsKey("CLUDENONSUPPLY") && !string.IsNullOrEmpty(dicParam["CLUDENONSUPPLY"]) && dicParam["CLUDENONSUPPLY"].ToString() == "1")
            {
                spUtil.Sql(" AND  AA.SUPPLY_STATUS IN ('SP','PR')");
            }
            // Ordering by brand, series, base series, small type and config keeps the
            // configurations of each series together.
            spUtil.Sql(" ORDER BY AA.CAR_BRAND_CODE,AA.CAR_SERIES_ID,AA.BASE_SERIES_ID,AA.SMALL_CAR_TYPE_ID,AA.CAR_CONFIG_ID");
            // dicParam supplies @CAR_BRAND_CODE for both places it appears.
            return spUtil.Query(dicParam, tran);

        }

        /// <summary>
        /// 检查颜色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, string> CheckMustChooseColor(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dicParameter)
        {
            // Throws before any lookup if the transaction or dictionary is null, or if either key,
            // written with surrounding # signs, is missing or empty.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            string[] keys = new[] { "#CAR_CONFIG_ID#", "#CAR_BRAND_CODE#" };
            if (dicParameter == null)
                throw new DataAccessException("Dic参数null异常");
            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            }

            if (!dicParameter.ContainsKey("#CAR_CONFIG_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_CONFIG_ID#"]))
            {
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            }

            System.Collections.Generic.IDictionary<string, string> r = new System.Collections.Generic.Dictionary<string, string>();
            //将标识记录
            bool flag = false;
            //返回的信息记录
            string returnMsg = "颜色非必选";


            SqlQueryParser spUtil = new SqlQueryParser();
            // The inner join returns rows only for configurations that have an enabled flag row;
            // when no row comes back, colour is reported as not required.
            spUtil.Sql(
                    @"SELECT BB.ISCOLOR, BB.ISINCOLOR
                           FROM V_VE_BASE_CARTYPECONFIG AA
                          INNER JOIN T_VE_DB_IMPORTANT_CARTYPE BB
         
                         ON AA.CAR_CONFIG_ID = BB.CAR_CONFIG_ID
                        
                         AND AA.IS_ENABLE = '1'
                         AND BB.IS_ENABLE = '1'
         
                          WHERE 1=1 ");
            spUtil.Sql("CAR_BRAND_CODE", " AND  AA.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            spUtil.Sql("CAR_CONFIG_ID", " AND AA.CAR_CONFIG_ID = @CAR_CONFIG_ID");


            DataTable dt;

            //去掉#
            foreach (string key in dicParameter.Keys.ToList())
                dicParameter[key.Trim(new[] { '#' })] = dicParameter[key];
            dt = spUtil.Query(dicParameter, tran);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first returned row is read, and ISCOLOR must be exactly "1" to count as
                // required.
                if (dt.Rows[0]["ISCOLOR"].ToString() == "1")
                {
                    flag = true;
                    returnMsg = "颜色必选";

                }
            }
            // The marker is "1" when colour is required and "0" otherwise, with the matching
            // message stored under the user-message key.
            r[MessageType.消息返回标记] = flag ? "1" : "0";
            r[MessageType.用户提醒信息] = returnMsg;

            return r;

        }

        /// <summary>
        /// 检查内饰颜色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, string> CheckMustChooseInColor(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dicParameter)
        {
            // Works like CheckMustChooseColor, with the same validation, key trimming and lookup;
            // it differs only in reading ISINCOLOR and in its messages.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            string[] keys = new[] { "#CAR_CONFIG_ID#", "#CAR_BRAND_CODE#" };
            if (dicParameter == null)
                throw new DataAccessException("Dic参数null异常");
            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            }

            if (!dicParameter.ContainsKey("#CAR_CONFIG_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_CONFIG_ID#"]))
            {
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            }

            System.Collections.Generic.IDictionary<string, string> r = new System.Collections.Generic.Dictionary<string, string>();
            //将标识记录
            bool flag = false;
            //返回的信息记录
            string returnMsg = "内饰颜色非必选";

            SqlQueryParser spUtil = new SqlQueryParser();
            spUtil.Sql(
                    @"SELECT BB.ISCOLOR, BB.ISINCOLOR
                           FROM V_VE_BASE_CARTYPECONFIG AA
                          INNER JOIN T_VE_DB_IMPORTANT_CARTYPE BB
         
                         ON AA.CAR_CONFIG_ID = BB.CAR_CONFIG_ID
                         
                         AND AA.IS_ENABLE = '1'
                         AND BB.IS_ENABLE = '1'
         
                          WHERE 1=1 ");
            spUtil.Sql("CAR_BRAND_CODE", " AND  AA.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            spUtil.Sql("CAR_CONFIG_ID", " AND AA.CAR_CONFIG_ID = @CAR_CONFIG_ID");

            DataTable dt;
            //去掉#
            foreach (string key in dicParameter.Keys.ToList())
                dicParameter[key.Trim(new[] { '#' })] = dicParameter[key];
            dt = spUtil.Query(dicParameter, tran);
            if (dt != null && dt.Rows.Count > 0)
            {
                // As in the exterior check, only the first row counts and ISINCOLOR must equal
                // "1"; an empty result leaves the marker at "0".
                if (dt.Rows[0]["ISINCOLOR"].ToString() == "1")
                {
                    flag = true;
                    returnMsg = "内饰颜色颜色必选";
                }
            }
            r[MessageType.消息返回标记] = flag ? "1" : "0";
            r[MessageType.用户提醒信息] = returnMsg;

            return r;
        }
    }
}
