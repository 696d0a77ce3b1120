/*
 * Reads and maintains replacement car configuration settings in T_VE_DB_REPLACE_CAR_CONFIG. Rows
 * with REPLACE_LEVEL '0' make up the list of original configurations, and rows at any other level
 * name a replacement configuration for that level. The listing query pivots each original's
 * replacement rows into numbered columns. The save path runs a duplicate check and then a
 * distribution-mode and price check before inserting a row with fresh GUIDs. Cancelling disables
 * rows, so the log copy, which reads only enabled rows, must run before the cancel to capture
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 车辆替代配置设置
    /// </summary>
    public class DCarReplace
    {
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/车辆分配/替代车型配置/";

        /// <summary>
        /// 替代车型设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryReplaceCarConfigSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Lists enabled level-0 rows joined to the enabled configuration view, then queries
            // each listed configuration's enabled non-zero-level rows and copies them into
            // per-level columns. The returned dictionary carries the paging output, or for exports
            // only DT_RESULT.
            IDictionary<string, object> dicValue = new Dictionary<string, object>();
            DataTable dt = null;

            SqlQueryParser sqlQuer = new SqlQueryParser();
            // The inner select AA is left open here so the optional filters below land inside it
            // before its closing parenthesis is appended.
            sqlQuer.Sql(@" SELECT BB.BASE_SERIES_ID, /*基准车系ID*/
                                BB.BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                                BB.BASE_CAR_SERIES_CNCODE, /*基准车系名称&编码*/
                                BB.CAR_SERIES_ID, /*车系ID*/
                                BB.CAR_SERIES_CODE, /*车系CODE*/
                                BB.CAR_SERIES_CN, /*车系中文名称*/
                                BB.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                BB.CAR_BRAND_CODE, /*车辆品牌*/
                                BB.CAR_BRAND_CN,
                                BB.SMALL_CAR_TYPE_CODE, /*车型*/
                                AA.CAR_CONFIG_ID, /*车型配置ID*/
                                BB.CAR_CONFIG_CN, /*车型配置中文名称*/
                                BB.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
                                AA.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID0  /*并发控制ID*/
                            FROM (SELECT A.CAR_CONFIG_ID,
                                         A.UPDATE_CONTROL_ID
                                    FROM T_VE_DB_REPLACE_CAR_CONFIG A
                                    WHERE A.IS_ENABLE = '1'
                                    AND A.REPLACE_LEVEL = '0' ");
            // When IS_SET is "1", configurations that already have any row at a non-zero level are
            // dropped, leaving those with no replacement yet. Any other value, or a missing key,
            // leaves the list unfiltered on this point.
            if (dicParam.ContainsKey("IS_SET") && dicParam["IS_SET"] != null && dicParam["IS_SET"].ToString() != "" && dicParam["IS_SET"] == "1")
                sqlQuer.Sql(@"  AND NOT EXISTS(SELECT 1 FROM T_VE_DB_REPLACE_CAR_CONFIG T WHERE T.REPLACE_LEVEL <> '0' 
                                                AND T.CAR_CONFIG_ID = A.CAR_CONFIG_ID) ");

            // The brand condition applies to the level-0 rows inside AA.
            sqlQuer.Sql("CAR_BRAND_CODE", @" AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ");

            // A non-empty CAR_CONFIG_ID_LIST narrows AA to the listed configuration IDs; the
            // helper turns the list into a condition on A.CAR_CONFIG_ID.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                sqlQuer.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            // Closes AA and joins it to the configuration view, which drops configurations
            // disabled in the view, then sorts by series name, base series and car type.
            sqlQuer.Sql(@" ) AA,
                           V_VE_BASE_CARTYPECONFIG BB
                     WHERE AA.CAR_CONFIG_ID = BB.CAR_CONFIG_ID  AND BB.IS_ENABLE = '1' /*只查询可用的车型*/
                  ORDER BY BB.CAR_SERIES_CN,BB.BASE_CAR_SERIES_CNCODE,BB.SMALL_CAR_TYPE_CODE ");
            // Only the literal string "True" under Excel selects an unpaged query of all rows.
            // Anything else goes through QueryPage, whose dictionary becomes the return value and
            // supplies the page table under DT_RESULT.
            if (dicParam.ContainsKey("Excel") && dicParam["Excel"] == "True")
            {
                dt = sqlQuer.Query(dicParam);
            }
            else
            {
                dicValue = sqlQuer.QueryPage(dicParam);
                dt = dicValue["DT_RESULT"] as DataTable;
            }

            // These columns are filled per row below: IS_CHECKED starts false, and RPIDn,
            // RPCARTYPEn, RPCODEn and UPDATE_CONTROL_IDn hold the replacement at level n, for n
            // from 1 to 6.
            dt.Columns.Add("IS_CHECKED");
            dt.Columns.Add("RPID1"); dt.Columns.Add("RPCARTYPE1"); dt.Columns.Add("RPCODE1");
            dt.Columns.Add("RPID2"); dt.Columns.Add("RPCARTYPE2"); dt.Columns.Add("RPCODE2");
            dt.Columns.Add("RPID3"); dt.Columns.Add("RPCARTYPE3"); dt.Columns.Add("RPCODE3");
            dt.Columns.Add("RPID4"); dt.Columns.Add("RPCARTYPE4"); dt.Columns.Add("RPCODE4");
            dt.Columns.Add("RPID5"); dt.Columns.Add("RPCARTYPE5"); dt.Columns.Add("RPCODE5");
            dt.Columns.Add("RPID6"); dt.Columns.Add("RPCARTYPE6"); dt.Columns.Add("RPCODE6");
            dt.Columns.Add("UPDATE_CONTROL_ID1"); dt.Columns.Add("UPDATE_CONTROL_ID2"); dt.Columns.Add("UPDATE_CONTROL_ID3");
            dt.Columns.Add("UPDATE_CONTROL_ID4"); dt.Columns.Add("UPDATE_CONTROL_ID5"); dt.Columns.Add("UPDATE_CONTROL_ID6");
            // One extra query runs per listed configuration, so a page of 20 configurations issues
            // 20 further queries.
            if (dt != null && dt.Rows.Count > 0)
            {
                DataTable dt1 = null;
                foreach (DataRow row in dt.Rows)
                {
                    row["IS_CHECKED"] = false;

                    string CAR_CONFIG_ID = row["CAR_CONFIG_ID"].ToString().Trim();
                    SqlQueryParser sqlQuer1 = new SqlQueryParser();
                    sqlQuer1.Sql(@" SELECT T.RP_CAR_CONFIG_ID,
                                            T.RP_CAR_CONFIG_CODE,
                                            V.SMALL_CAR_TYPE_CODE,
                                            T.REPLACE_LEVEL,
                                            T.UPDATE_CONTROL_ID 
                                       FROM T_VE_DB_REPLACE_CAR_CONFIG T
                                       INNER JOIN V_VE_BASE_CARTYPECONFIG V ON T.RP_CAR_CONFIG_ID=V.CAR_CONFIG_ID
                                      WHERE T.IS_ENABLE = '1'
                                        AND T.REPLACE_LEVEL <> '0'  ");
                    // Copying dicParam keeps the caller's dictionary unchanged while the per-row
                    // CAR_CONFIG_ID is set. The copy also carries CAR_BRAND_CODE, so the sub-query
                    // uses the same brand filter.
                    IDictionary<string, string> dicSub = new Dictionary<string, string>(dicParam);
                    dicSub["CAR_CONFIG_ID"] = CAR_CONFIG_ID;
                    sqlQuer1.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                    sqlQuer1.Sql("CAR_CONFIG_ID", " AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID ");
                    dt1 = sqlQuer1.Query(dicSub);
                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        foreach (DataRow row1 in dt1.Rows)
                        {
                            // REPLACE_LEVEL picks the column suffix: a row at level 2 fills RPID2,
                            // RPCODE2, RPCARTYPE2 and UPDATE_CONTROL_ID2. Only levels 1 to 6 have
                            // columns; any other level names a column the table lacks, and the row
                            // indexer throws. Two rows at the same level leave the later row's
                            // values.
                            int i = Convert.ToInt32(row1["REPLACE_LEVEL"]);                            
                            row["RPID" + i] = row1["RP_CAR_CONFIG_ID"];
                            row["RPCODE" + i] = row1["RP_CAR_CONFIG_CODE"];
                            row["RPCARTYPE" + i] = row1["SMALL_CAR_TYPE_CODE"];
                            row["UPDATE_CONTROL_ID" + i] = row1["UPDATE_CONTROL_ID"];
                        }
                    }
                }
            }
            // Stores the augmented table back under DT_RESULT, which in the export path is the
            // only entry of the returned dictionary.
            dicValue["DT_RESULT"] = dt;
            return dicValue;
        }

        /// <summary>
        /// 查询已设置的等级替代车型ID
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryReplaceCarIDFromConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns the replacement IDs of enabled rows above level zero for the brand and,
            // through the CAR_CONFIG_ID key, for one original configuration. A missing or empty
            // brand is rejected before any query runs.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            }
            SqlQueryParser sqlQuer = new SqlQueryParser();
            sqlQuer.Sql(@" SELECT RP_CAR_CONFIG_ID FROM  T_VE_DB_REPLACE_CAR_CONFIG	
                          where  IS_ENABLE='1'  
                          AND 	REPLACE_LEVEL >0  ");
            sqlQuer.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            sqlQuer.Sql("CAR_CONFIG_ID", " AND CAR_CONFIG_ID=@CAR_CONFIG_ID   ");
            // The query runs inside the caller's transaction, so rows already written in that
            // transaction are seen.
            return sqlQuer.Query(dicParam, tran);

        }

        /// <summary>
        /// 查询有效的等级替代车型 1.先查询是否有等级替代车型，2.有的话逐个验证是否可用
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryRegularReplacedCarConfig(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Lists the configured replacements of one configuration and keeps only those that
            // pass CheckReplacedCarValid. The returned dictionary holds the flag and message of
            // the last check run plus DT_RESULT. When no replacement is configured, it is the
            // converted parameter copy without DT_RESULT.
            if (dicParameter == null) throw new DataAccessException("Dic参数null异常");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])) throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            if (!dicParameter.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID"])) throw new DataAccessException("CAR_CONFIG_ID参数不存在");

            IDictionary<string, object> dicValue = (Dictionary<string, object>)(dicParameter.ToObjectDict<string>()).DicConstruct();
            string strWhere = "";
            DataTable dt = new DataTable();
            DataTable dtOld = QueryReplaceCarIDFromConfig(tran, dicParameter);
            if (dtOld != null && dtOld.Rows.Count > 0)
            {
                foreach (DataRow row in dtOld.Rows)
                {
                    // Each replacement ID is written into the caller's dictionary so the check
                    // sees it; after the loop, the caller's RP_CAR_CONFIG_ID holds the last row's
                    // value.
                    dicParameter["RP_CAR_CONFIG_ID"] = row["RP_CAR_CONFIG_ID"].ToString();
                    // dicValue is replaced on every pass, so the flag and message left at the end
                    // come from the last replacement checked.
                    dicValue = CheckReplacedCarValid(tran, dicParameter).ToObjectDict();
                    if (dicValue[MessageType.消息返回标记].ToString() != "1")
                    {
                        // Each failing ID adds an exclusion clause to a DataTable filter
                        // expression, which is applied in memory rather than sent to the database.
                        strWhere += "RP_CAR_CONFIG_ID <> '" + row["RP_CAR_CONFIG_ID"].ToString() + "' AND ";
                    }
                }

                // An empty filter means every configured replacement passed, so the queried table
                // is returned as it is.
                if (strWhere != "")
                {
                    // Cuts the trailing "AND " so the expression parses: failing IDs X and Y give
                    // "RP_CAR_CONFIG_ID <> 'X' AND RP_CAR_CONFIG_ID <> 'Y' ".
                    strWhere = strWhere.Substring(0, strWhere.Length - 4);
                    DataRow[] rows = dtOld.Select(strWhere);
                    // Clone copies only the schema, so the new table holds just the passing rows,
                    // imported in their original order.
                    dt = dtOld.Clone();
                    foreach (DataRow validRow in rows)
                    {
                        dt.ImportRow(validRow);
                    }
                    dicValue["DT_RESULT"] = dt;
                }
                else
                {
                    dicValue["DT_RESULT"] = dtOld;
                }
            }
            return dicValue;
        }

        /// <summary>
        /// 添加替代车型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddReplaceCarConfigSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The ID and code lists are comma separated and paired by position, so the code list
            // needs at least as many entries as the ID list. Each pair is written into the
            // caller's dictionary in turn, which leaves the last pair there afterwards.
            string[] allCompeteCarConfigID = ((string)dicParam["CAR_CONFIG_ID"]).Split(',');
            string[] allCompeteCarConfigCode = ((string)dicParam["CAR_CONFIG_CODE"]).Split(',');
            int countSuccess = 0;
            string strExists = "以下车型替代车型设置已存在:";
            for (int i = 0; i < allCompeteCarConfigID.Length; i++)
            {
                dicParam["CAR_CONFIG_ID"] = allCompeteCarConfigID[i];
                dicParam["CAR_CONFIG_CODE"] = allCompeteCarConfigCode[i];
                SqlQueryParser sqlQuer = new SqlQueryParser();
                sqlQuer.Sql(@"     SELECT * FROM T_VE_DB_REPLACE_CAR_CONFIG  
                WHERE 1=1 AND IS_ENABLE='1'    ");
                sqlQuer.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                sqlQuer.Sql("CAR_CONFIG_ID", " AND CAR_CONFIG_ID =@CAR_CONFIG_ID ");
                sqlQuer.Sql("CAR_CONFIG_CODE", " AND CAR_CONFIG_CODE =@CAR_CONFIG_CODE ");
                DataTable dt = sqlQuer.Query(dicParam);
                // An enabled row with the same brand, ID and code counts as already present; its
                // code is added to the message and nothing is inserted for that pair.
                if (dt.Rows.Count > 0)
                {
                    strExists += dicParam["CAR_CONFIG_CODE"].ToString() + ",";
                }
                else
                {
                    //直接添加替代车型
                    int num = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_REPLACE_CAR_CONFIG  
                  ( REPLACE_CAR_CONFIG_ID,/* 替换车型配置设置ID*/
                   CAR_CONFIG_ID,/* 车型配置ID*/
                   CAR_CONFIG_CODE,/* 车型配置编码(18位码)*/
                   RP_CAR_CONFIG_ID,/* 替换车型配置ID*/
                   RP_CAR_CONFIG_CODE,/* 替换车型配置编码(18位码)*/
                   REPLACE_LEVEL,/* 替换优先级*/
                   CAR_BRAND_CODE,/*品牌编码*/
                   CREATOR,/* 创建人*/
                   MODIFIER/* 最后更新人员*/
                   )
                   VALUES
                   ( 
                     SYS_GUID(),
                     @CAR_CONFIG_ID,
                     @CAR_CONFIG_CODE,
                     @CAR_CONFIG_ID,
                     @CAR_CONFIG_CODE,
                     @REPLACE_LEVEL,
                     @CAR_BRAND_CODE,
                     @USER_ID,
                     @USER_ID )", dicParam, tran, "CAR_CONFIG_ID", "CAR_CONFIG_CODE", "CAR_BRAND_CODE", "USER_ID", "REPLACE_LEVEL");

                    // The insert above writes the configuration's own ID and code into both the
                    // original and the replacement columns, at the REPLACE_LEVEL passed in. An
                    // insert that affects no row aborts the whole call with a
                    // ConcurrencyException.
                    if (num == 0)
                    {
                        throw new ConcurrencyException("保存替代车型配置设置失败！");
                    }
                    countSuccess++;
                }

            }
            IDictionary<string, object> dicValue = new Dictionary<string, object>();
            // USER_MSG is empty only when every pair was inserted; otherwise it lists the skipped
            // codes without the trailing comma. For IDs "1,2,3" where only the second pair, code
            // C2, exists, NUM is "2" and USER_MSG is the prefix followed by C2.
            dicValue["USER_MSG"] = countSuccess == allCompeteCarConfigID.Length ? "" : strExists.Trim(','); //  消息返回的信息
            dicValue["NUM"] = countSuccess.ToString();
            return dicValue;
        }

        /// <summary>
        /// 保存替代车型设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void SaveReplaceCarConfigSetting(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Inserts one replacement row after two checks, both run inside the given transaction,
            // which is required here.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            // The five listed keys must exist; a missing one raises a plain Exception rather than
            // a DataAccessException.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || !dicParam.ContainsKey("RP_CAR_CONFIG_ID")
                || !dicParam.ContainsKey("CAR_CONFIG_CODE") || !dicParam.ContainsKey("CAR_BRAND_CODE") || !dicParam.ContainsKey("RP_CAR_CONFIG_CODE"))
            {
                throw new Exception("代替车型配置参数不存在");
            }
            string resMsg = string.Empty;           
            // The object dictionary is turned into a string dictionary for the check helpers.
            // USER_ID and REPLACE_LEVEL are read directly here, so they must be present as well.
            IDictionary<string, string> dicReplaceCarConfig = dicParam.DicConstructWithChange();
            string feature = string.Empty;
            dicReplaceCarConfig["USER_ID"] = dicParam["USER_ID"].ToString();
            dicReplaceCarConfig["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"].ToString();
            dicReplaceCarConfig["CAR_CONFIG_CODE"] = dicParam["CAR_CONFIG_CODE"].ToString();
            dicReplaceCarConfig["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicReplaceCarConfig["RP_CAR_CONFIG_ID"] = dicParam["RP_CAR_CONFIG_ID"].ToString();
            dicReplaceCarConfig["RP_CAR_CONFIG_CODE"] = dicParam["RP_CAR_CONFIG_CODE"].ToString();
            dicReplaceCarConfig["REPLACE_LEVEL"] = dicParam["REPLACE_LEVEL"].ToString();            
            dicReplaceCarConfig["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();

            #region 验证数据

            // The duplicate check runs first. Flag "1" means an enabled row of the brand already
            // links this original to this replacement ID, and its message becomes the exception
            // text.
            IDictionary<string, string> dicResult = CheckDuplicateRP(tran, dicReplaceCarConfig);
            if (dicResult[MessageType.消息返回标记] == "1")
            {
                //替代车型设置已经存在
                throw new DataAccessException(dicResult[MessageType.用户提醒信息]);
            }           
            // The second check fails when the two configurations share no distribution mode or
            // have no matching prices; its message reflects the failure found last.
            IDictionary<string, string> dicRes = CheckReplacedCarListValid(tran, dicReplaceCarConfig);
            if (dicRes[MessageType.消息返回标记] == "0")
            {
                throw new DataAccessException(dicRes[MessageType.用户提醒信息]);
            }
            #endregion

            StringBuilder SbInsert = new StringBuilder();
            SbInsert.Append(@"
 INSERT INTO  T_VE_DB_REPLACE_CAR_CONFIG	/*替换车型配置设置*/
            (
	            REPLACE_CAR_CONFIG_ID,
	            CAR_CONFIG_ID,
	            CAR_CONFIG_CODE,
	            RP_CAR_CONFIG_ID,
	            RP_CAR_CONFIG_CODE,
	            REPLACE_LEVEL,
	            CAR_BRAND_CODE,
	            CREATOR,
	            MODIFIER,
	            UPDATE_CONTROL_ID
            )
            VALUES
            (
	            SYS_GUID(),	/*REPLACE_CAR_CONFIG_ID:替换车型配置设置ID*/
	            @CAR_CONFIG_ID,	/*CAR_CONFIG_ID:车型配置ID*/
	            @CAR_CONFIG_CODE,	/*CAR_CONFIG_CODE:车型配置编码(18位码)*/
	            @RP_CAR_CONFIG_ID,	/*RP_CAR_CONFIG_ID:替换车型配置ID*/
	            @RP_CAR_CONFIG_CODE,	/*RP_CAR_CONFIG_CODE:替换车型配置编码(18位码)*/
	            @REPLACE_LEVEL,	/*REPLACE_LEVEL:替换优先级*/
	            @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
	            @USER_ID,	/*CREATOR:创建人*/
	            @USER_ID,	/*MODIFIER:最后更新人员*/
	            SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
            )
            ");


            string[] targetColumNames = new string[] { "CAR_CONFIG_ID", "CAR_CONFIG_CODE", "RP_CAR_CONFIG_ID", "RP_CAR_CONFIG_CODE",
                    "REPLACE_LEVEL", "CAR_BRAND_CODE", "USER_ID" };

            // Binds the listed names from the original object dictionary, not the string copy.
            // REPLACE_CAR_CONFIG_ID and UPDATE_CONTROL_ID each get a fresh database GUID.
            int iSave = SqlQueryParser.Update(SbInsert.ToString(), dicParam, tran, targetColumNames);
            if (iSave == 0)
            {
                throw new ConcurrencyException("保存替代车型配置失败！");
            }


        }

        /// <summary>
        /// 撤销替代车型设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void CancelReplaceCarConfigSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Disables one replacement row, selected by brand, configuration and REPLACE_LEVEL,
            // rather than deleting it. REPLACE_LEVEL is bound from the dictionary alongside the
            // three checked keys.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("USER_ID参数不存在");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            }
            // n stays 0 unless the update below changes a row.
            int n = 0;
            StringBuilder SbCancelChange = new StringBuilder();
            SbCancelChange.Append(@"UPDATE  T_VE_DB_REPLACE_CAR_CONFIG A   /*替换车型配置设置*/
            SET   
             A.MODIFIER=@USER_ID,  /*最后更新人员*/
             A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/
             A.IS_ENABLE='0',	/*是否可用*/
             A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
            WHERE CAR_BRAND_CODE=@CAR_BRAND_CODE 
              AND IS_ENABLE='1'
              AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID 
              AND A.REPLACE_LEVEL = @REPLACE_LEVEL ");

            string[] targetColumNames;
            // With an UPDATE_CONTROL_ID, the update matches only if the row still carries that
            // token, which gives an optimistic concurrency check. Without one, any enabled row
            // matching brand, configuration and level is changed. Either way the row receives a
            // new token, which makes older copies stale.
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                SbCancelChange.Append(@"              AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID               ");
                targetColumNames = new string[] { "USER_ID", "CAR_BRAND_CODE", "CAR_CONFIG_ID", "UPDATE_CONTROL_ID", "REPLACE_LEVEL" };
                n = SqlQueryParser.Update(SbCancelChange.ToString(), dicParam, tran, targetColumNames);
            }
            else
            {
                targetColumNames = new string[] { "USER_ID", "CAR_BRAND_CODE", "CAR_CONFIG_ID", "REPLACE_LEVEL" };
                n = SqlQueryParser.Update(SbCancelChange.ToString(), dicParam, tran, targetColumNames);
            }
            // Zero affected rows, whether from a changed token or from no matching enabled row, is
            // reported as a concurrency failure that asks the user to refresh.
            if (n == 0)
            {
                throw new ConcurrencyException("车型配置信息可能已被修改，请刷新后重试！");
            }
        }

        /// <summary>
        /// 删除车型的替代车型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void DeleteReplaceCarConfigSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Removes every enabled replacement row above level zero for the configuration and
            // keeps its level-0 row. The existence query turns a call with nothing to remove into
            // a no-op instead of an error.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            }
            SqlQueryParser sqlQuer = new SqlQueryParser();
            sqlQuer.Sql(@" SELECT 1 FROM T_VE_DB_REPLACE_CAR_CONFIG A 
            WHERE A.IS_ENABLE='1' AND A.REPLACE_LEVEL <> '0' ");
            sqlQuer.Sql("CAR_CONFIG_ID", " AND A.CAR_CONFIG_ID= @CAR_CONFIG_ID ");
            DataTable dt = sqlQuer.Query(dicParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                StringBuilder SbDelete = new StringBuilder();
                SbDelete.Append(@" DELETE FROM T_VE_DB_REPLACE_CAR_CONFIG A 
            WHERE  A.CAR_CONFIG_ID=@CAR_CONFIG_ID   AND A.IS_ENABLE='1' AND A.REPLACE_LEVEL <> '0' ");
                string[] targetColumNames = new string[] { "CAR_CONFIG_ID" };
                // Matching rows were found just before, so zero deletions here is treated as a
                // concurrent change.
                int n = SqlQueryParser.Update(SbDelete.ToString(), dicParam, tran, targetColumNames);
                if (n == 0)
                {
                    throw new ConcurrencyException("删除车型的替代车型配置失败！");
                }
            }
        }

        /// <summary>
        /// 撤销替代车型设置日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void LogCancelReplaceCarConfigSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Copies all enabled rows of the configuration and brand, at every level, into the log
            // table. Each copy gets a new log ID, the given user as modifier and the current time,
            // and keeps the source's UPDATE_CONTROL_ID.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("USER_ID参数不存在");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            }
            StringBuilder SbInsert = new StringBuilder();
            // decode writes a single space in place of a null replacement ID or code in the log
            // row.
            SbInsert.Append(@"
 INSERT INTO  T_VE_DB_REPLACE_CAR_CONFIG_LOG	/*替换车型配置设置日志表*/
            (
	            REPLACE_CAR_CONFIG_ID,
	            CAR_CONFIG_ID,
	            CAR_CONFIG_CODE,
	            RP_CAR_CONFIG_ID,
	            RP_CAR_CONFIG_CODE,
	            REPLACE_LEVEL,
	            CAR_BRAND_CODE,
	            CREATOR,
	            CREATED_DATE,
	            MODIFIER,
	            LAST_UPDATED_DATE,
	            IS_ENABLE,
	            SDP_USER_ID,
	            SDP_ORG_ID,
	            UPDATE_CONTROL_ID
            )     
              SELECT 	SYS_GUID(),	/*替换车型配置设置ID*/
	             A.CAR_CONFIG_ID,	/*车型配置ID*/
	             A.CAR_CONFIG_CODE,	/*车型配置编码(18位码)*/ 
	             decode(A.RP_CAR_CONFIG_ID,null,' ',A.RP_CAR_CONFIG_ID),	/*替换车型配置ID*/
	             decode(A.RP_CAR_CONFIG_CODE,null,' ',A.RP_CAR_CONFIG_CODE),	/*替换车型配置编码(18位码)*/ 
	             A.REPLACE_LEVEL,	/*替换优先级*/
	             A.CAR_BRAND_CODE,	/*品牌编码*/
	             A.CREATOR,	/*创建人*/
	             A.CREATED_DATE,	/*创建时间*/
	             @USER_ID,	/*最后更新人员*/
	             SYSDATE,	/*最后更新时间*/
	             A.IS_ENABLE,	/*是否可用*/
	             A.SDP_USER_ID,	/*SDP用户ID*/
	             A.SDP_ORG_ID,	/*SDP组织ID*/
	             A.UPDATE_CONTROL_ID	/*并发控制字段*/
            FROM  T_VE_DB_REPLACE_CAR_CONFIG A 	/*替换车型配置设置*/
 
            WHERE CAR_BRAND_CODE=@CAR_BRAND_CODE AND IS_ENABLE='1'
            AND  CAR_CONFIG_ID=@CAR_CONFIG_ID  

");
            string[] targetColumNames;
            targetColumNames = new string[] { "CAR_CONFIG_ID", "CAR_BRAND_CODE", "USER_ID" };
            // A configuration with no enabled rows inserts nothing, and the call returns normally.
            int n = SqlQueryParser.Update(SbInsert.ToString(), dicParam, tran, targetColumNames);
        }

        /// <summary>
        /// 替代车型设置重复性判断  采用 RP ID 来判断
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private IDictionary<string, string> CheckDuplicateRP(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Flags a duplicate when any enabled row of the brand links the given original
            // configuration to the given replacement ID. The message lists the replacement codes
            // of the matching rows.
            bool chkFlag = false;
            string chkMsg = string.Empty;
            IDictionary<string, string> dicValue = dicParam.DicConstruct();
            SqlQueryParser query = new SqlQueryParser();
            query.Sql("SELECT RP_CAR_CONFIG_ID,  RP_CAR_CONFIG_CODE FROM T_VE_DB_REPLACE_CAR_CONFIG WHERE  IS_ENABLE='1' ");
            query.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            //替代车型中有重复
            query.Sql("RP_CAR_CONFIG_ID", " AND  RP_CAR_CONFIG_ID IN (@RP_CAR_CONFIG_ID)   ");
            query.Sql("CAR_CONFIG_ID", " AND CAR_CONFIG_ID IN ( @CAR_CONFIG_ID) ");

            DataTable dt = query.Query(dicParam, tran);

            //如果根据车型配置ID去查出来的值包含候选替代车型id或者资料库中有替代车型id，说明有重复
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        chkMsg += row["RP_CAR_CONFIG_CODE"] + ",";
                    }
                    // Codes are joined with a trailing comma, so matches A and B produce
                    // "替代车型中存在A,B,车型与数据库中已有资料重复".
                    chkMsg = string.Format("替代车型中存在{0}车型与数据库中已有资料重复", chkMsg);
                    chkFlag = true;
                }
                else
                {
                    chkMsg = "替代车型无重复";
                    chkFlag = false;
                }
            }
            // A null table leaves the flag at "0" with an empty message.
            dicValue[MessageType.消息返回标记] = chkFlag == true ? "1" : "0";
            dicValue[MessageType.用户提醒信息] = chkMsg;
            return dicValue;
        }

        /// <summary>
        /// 查询可替代车型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCanReplacedCarConfigs(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns the configurations whose dealer purchase price, color price and interior
            // color price all equal the original's for at least one color and interior color pair.
            // Both brand and configuration ID are required.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");

            SqlQueryParser sqlQuer = new SqlQueryParser();
            // AA lists one row per exterior and interior color pair, with the three prices, for
            // each candidate configuration that has an enabled price; the RP_CAR_CONFIG_CODE
            // fragment restricts the candidate codes.
            sqlQuer.Sql(@" SELECT DISTINCT AA.CAR_CONFIG_ID,AA.CAR_CONFIG_CODE FROM /* 非该车型配置的 总价，颜色价和内饰价*/
                         (select A.CAR_CONFIG_ID,A.CAR_CONFIG_CODE,A.DLR_PUR_PRICE,B.CAR_COLOR_ID,C.SUPPLY_COLOR_PRICE AS CAR_COLOR_PRICE,B.CAR_INCOLOR_ID,D.SUPPLY_COLOR_PRICE AS CAR_INCOLOR_PRICE  from T_MDM_VE_CAR_CONFIG_PRICE A
                          INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR B   
                           ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID AND A.CAR_BRAND_CODE =B.CAR_BRAND_CODE AND A.IS_ENABLE='1' 
                          INNER JOIN T_MDM_CAR_TYPE_COLOR C 
                          ON  A.CAR_CONFIG_ID = C.CAR_CONFIG_ID  AND B.CAR_COLOR_ID = C.CAR_COLOR_ID AND C.IS_ENABLE='1' 
                          INNER JOIN  T_MDM_CAR_TYPE_INCOLOR D
                           ON  A.CAR_CONFIG_ID = D.CAR_CONFIG_ID  AND B.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID AND D.IS_ENABLE='1' 
 
                         WHERE    1 = 1 ");
            sqlQuer.Sql("RP_CAR_CONFIG_CODE", " AND A.CAR_CONFIG_CODE IN (@RP_CAR_CONFIG_CODE)  ");
            // BB builds the same price rows for the original configuration, limited to its brand.
            sqlQuer.Sql(@" ) AA
                                          INNER JOIN  
                  
                           /* 车型配置的 总价，颜色价和内饰价*/                
                                          ( select A.CAR_CONFIG_ID,A.DLR_PUR_PRICE,B.CAR_COLOR_ID,C.SUPPLY_COLOR_PRICE AS CAR_COLOR_PRICE,
                        B.CAR_INCOLOR_ID,D.SUPPLY_COLOR_PRICE AS CAR_INCOLOR_PRICE  from T_MDM_VE_CAR_CONFIG_PRICE A
                          INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR B   
                           ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID AND A.CAR_BRAND_CODE =B.CAR_BRAND_CODE AND A.IS_ENABLE='1' 
                          INNER JOIN T_MDM_CAR_TYPE_COLOR C 
                          ON  A.CAR_CONFIG_ID = C.CAR_CONFIG_ID  AND B.CAR_COLOR_ID = C.CAR_COLOR_ID AND C.IS_ENABLE='1' 
                          INNER JOIN  T_MDM_CAR_TYPE_INCOLOR D
                           ON  A.CAR_CONFIG_ID = D.CAR_CONFIG_ID  AND B.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID AND D.IS_ENABLE='1' WHERE 1 = 1  ");
            sqlQuer.Sql("CAR_CONFIG_ID", " AND  A.CAR_CONFIG_ID =@CAR_CONFIG_ID  ");
            sqlQuer.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Rows pair up only when all three prices are equal. A candidate priced 100, 5 and 3
            // for some color pair matches an original with a pair priced 100, 5 and 3, and
            // DISTINCT reduces the candidate to one row however many pairs match.
            sqlQuer.Sql(@"  ) BB  ON AA.DLR_PUR_PRICE = BB.DLR_PUR_PRICE AND AA.CAR_COLOR_PRICE = BB.CAR_COLOR_PRICE
                           AND AA.CAR_INCOLOR_PRICE = BB.CAR_INCOLOR_PRICE    /* 车型配置的 总价，颜色价和内饰价  一致的匹配条件*/      ");
            return sqlQuer.Query(dicParam, tran);
        }

        /// <summary>
        /// 根据指定替代车型验证。
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, string> CheckReplacedCarConfigRegular(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Accepts a replacement only when it is among the enabled configured replacements of
            // the original and also passes CheckReplacedCarValid. Otherwise the flag is "0" with
            // the not-usable message.
            if (dicParameter == null) throw new DataAccessException("Dic参数null异常");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            if (!dicParameter.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID"]))
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            if (!dicParameter.ContainsKey("RP_CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["RP_CAR_CONFIG_ID"]))
                throw new DataAccessException("RP_CAR_CONFIG_ID参数不存在");
            IDictionary<string, string> dicValue = dicParameter.DicConstruct();
            bool Flag = false;
            string msg = "该款替代车型不可用";
            DataTable dtOld = QueryReplaceCarIDFromConfig(tran, dicParameter);
            if (dtOld != null && dtOld.Rows.Count > 0)
            {
                foreach (DataRow row in dtOld.Rows)
                {
                    // string.Equals with an object argument matches only a string cell holding the
                    // same text.
                    if (dicParameter["RP_CAR_CONFIG_ID"].Equals(row["RP_CAR_CONFIG_ID"]))
                    {
                        Flag = true;
                        msg = "该款替代车型可用";
                        break;
                    }
                }
            }
            // The full check runs in every case, but its result is used only when the ID was found
            // among the configured replacements.
            IDictionary<string, string> dic = CheckReplacedCarValid(tran, dicParameter);
            dicValue[MessageType.消息返回标记] = dic[MessageType.消息返回标记];
            dicValue[MessageType.用户提醒信息] = dic[MessageType.用户提醒信息];

            // These assignments replace the two just made, choosing between the check result and
            // the not-usable outcome.
            dicValue[MessageType.消息返回标记] = Flag == true ? dic[MessageType.消息返回标记] : "0";
            dicValue[MessageType.用户提醒信息] = Flag == true ? dic[MessageType.用户提醒信息] : msg;
            return dicValue;
        }

        /// <summary>
        /// 根据指定替代车型验证。
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        private IDictionary<string, string> CheckReplacedCarValid(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Checks one replacement against one original. A distribution-mode mismatch returns
            // "0" at once; otherwise the replacement ID must appear among the configurations with
            // matching prices.
            if (dicParameter == null) throw new DataAccessException("Dic参数null异常");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            if (!dicParameter.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID"]))
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            if (!dicParameter.ContainsKey("RP_CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["RP_CAR_CONFIG_ID"]))
                throw new DataAccessException("RP_CAR_CONFIG_ID参数不存在");
            IDictionary<string, string> dicValue = dicParameter.DicConstruct();
            bool Flag = false;
            string msg = "该款替代车型不可用";
            PurchaseValidateRule.DCarAssign da = new PurchaseValidateRule.DCarAssign();

            //验证分配模式
            if (!da.CheckCarAssignModeEqual(tran, dicParameter))
            {
                Flag = false;
                msg = "原车型与替代车型分配模式不一致";
                dicValue[MessageType.消息返回标记] = Flag == true ? "1" : "0";
                dicValue[MessageType.用户提醒信息] = msg;
                return dicValue;
            }
            // The loop looks for the replacement ID among the returned configurations. An ID
            // absent from them, or an empty result, leaves the flag at "0".
            DataTable dt = QueryCanReplacedCarConfigs(tran, dicParameter);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    if (dicParameter["RP_CAR_CONFIG_ID"].Equals(row["CAR_CONFIG_ID"]))
                    {
                        Flag = true;
                        msg = "该款替代车型可用";
                        break;
                    }

                }
            }
            else
            {
                Flag = false;
                msg = "该款替代车型不可用";
            }

            dicValue[MessageType.消息返回标记] = Flag == true ? "1" : "0";
            dicValue[MessageType.用户提醒信息] = msg;
            return dicValue;
        }


        /// <summary>
        /// 根据指定替代车型验证,非接口方法，前台逻辑调用
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        private IDictionary<string, string> CheckReplacedCarListValid(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Starts from "1" and runs both checks without returning early; each failure sets the
            // flag to "0". When both fail, the price message, set last, is the one returned.
            if (dicParameter == null) throw new DataAccessException("Dic参数null异常");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            if (!dicParameter.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID"]))
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            if (!dicParameter.ContainsKey("RP_CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["RP_CAR_CONFIG_ID"]))
                throw new DataAccessException("RP_CAR_CONFIG_ID参数不存在");
            IDictionary<string, string> dicValue = dicParameter.DicConstruct();
            bool Flag = true;
            string msg = "该款替代车型可用";
            PurchaseValidateRule.DCarAssign da = new PurchaseValidateRule.DCarAssign();

            //验证分配模式
            if (!this.CheckCarAssignModeGroupEqual(tran, dicParameter))
            {
                Flag = false;
                msg = string.Format("替代车型 {0} 与原车型 {1} 分配模式不一致", dicParameter["RP_CAR_CONFIG_CODE"], dicParameter["CAR_CONFIG_CODE"]);
            }
            // Here any non-empty result is enough; the rows are not scanned for the replacement
            // ID.
            DataTable dt = QueryCanReplacedCarConfigs(tran, dicParameter);
            if (dt == null || dt.Rows.Count == 0)
            {
                Flag = false;
                msg = string.Format("替代车型 {0} 与原车型 {1} 非同车价，同色价，同内饰价的车型", dicParameter["RP_CAR_CONFIG_CODE"], dicParameter["CAR_CONFIG_CODE"]);

            }

            dicValue[MessageType.消息返回标记] = Flag == true ? "1" : "0";
            dicValue[MessageType.用户提醒信息] = msg;
            return dicValue;

        }

        /// <summary>
        /// 验证分配模式（组）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public bool CheckCarAssignModeGroupEqual(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Returns true when QueryAssignMode finds at least one row, and false when its table
            // is missing or empty; the brand is required.
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])) throw new DataAccessException("CAR_BRAND_CODE参数不存在");


            bool Flag = true;
            string msg = string.Empty;

            IDictionary<string, object> dicValue = QueryAssignMode(tran, dicParameter);
            DataTable dt = dicValue["ASSIGNMODE"] as DataTable;
            if (dt == null || dt.Rows.Count == 0)
            {
                Flag = false;
            }

            return Flag;


        }

        /// <summary>
        /// 查询分配模式
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryAssignMode(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Lists the original configuration's enabled distribution modes, with lookup names,
            // that also appear among the replacement configuration's modes, so a non-empty result
            // means the two share a mode. ASSIGNMODE holds the table or null, with a matching
            // message.
            IDictionary<string, object> dicValue = (Dictionary<string, object>)(dicParam.ToObjectDict<string>()).DicConstruct();
            string message = "";
            SqlQueryParser sqlQuer = new SqlQueryParser();
            sqlQuer.Sql(@"  SELECT A.                  CAR_CONFIG_ID,
                               A.                  CAR_CONFIG_CODE,
                               B.DISTRIBUTE_MODE,
                               C.LOOKUP_VALUE_NAME AS DISTRIBUTE_MODE_NAME
                          FROM V_VE_BASE_CARTYPECONFIG A
                         INNER JOIN T_VE_DB_CARCONFIG_DISMODE B
                            ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND B.IS_ENABLE = '1'
                         INNER JOIN T_CYVATRA_LOOKUP_VALUE C
                            ON B.DISTRIBUTE_MODE = C.LOOKUP_VALUE_CODE
                           AND C.LOOKUP_TYPE_CODE = 'VE0016'
                           AND C.IS_ENABLE = '1'
                         WHERE 1 = 1 ");
            // The outer query filters the original through CAR_CONFIG_ID, while the subquery below
            // filters the replacement through RP_CAR_CONFIG_ID; the brand applies to both.
            sqlQuer.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID ");
            sqlQuer.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE ");
            sqlQuer.Sql(@"  AND DISTRIBUTE_MODE IN
                               (SELECT B.DISTRIBUTE_MODE
                                  FROM V_VE_BASE_CARTYPECONFIG A
                                 INNER JOIN T_VE_DB_CARCONFIG_DISMODE B
                                    ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                   AND B.IS_ENABLE = '1'
                                 INNER JOIN T_CYVATRA_LOOKUP_VALUE C
                                    ON B.DISTRIBUTE_MODE = C.LOOKUP_VALUE_CODE
                                   AND C.LOOKUP_TYPE_CODE = 'VE0016'
                                   AND C.IS_ENABLE = '1'
                                 WHERE 1 = 1 ");
            sqlQuer.Sql("RP_CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID = @RP_CAR_CONFIG_ID ");
            // This brand fragment also closes the parenthesis of the IN subquery.
            sqlQuer.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE )");
            DataTable dt = sqlQuer.Query(dicParam, tran);
            if (dt != null && dt.Rows.Count > 0)
            {
                dicValue.Add("ASSIGNMODE", dt);
                message = "查询分配模式成功";
            }
            else
            {
                dicValue.Add("ASSIGNMODE", null);
                message = "查询分配模式失败";
            }
            dicValue[MessageType.用户提醒信息] = message;
            return dicValue;
        }

        /// <summary>
        /// 检查车型是否存在替代关系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool CheckIsReplace(Dictionary<string, string> dicParam)
        {
            // Reports whether any enabled row exists for the brand and configuration code; a row
            // at any level counts, including level 0.
            SqlQueryParser sqlQuer = new SqlQueryParser();
            sqlQuer.Sql(@"     select *
                 from T_VE_DB_REPLACE_CAR_CONFIG
                where is_enable = '1' ");
            sqlQuer.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlQuer.Sql("CAR_CONFIG_CODE", "   AND  CAR_CONFIG_CODE = @CAR_CONFIG_CODE");

            DataTable dt = sqlQuer.Query(dicParam);
            return dt.Rows.Count > 0 ? true : false;
        }

        //根据车型配置编码查询车型配置ID
        public DataTable GetIdFromCode(string CAR_CONFIG_CODES)
        {
            // Builds one named parameter per code, so the IN list is bound rather than spliced
            // into the SQL text.
            Dictionary<string, string> mydic = new Dictionary<string, string>();
            SqlQueryParser sqlQuer = new SqlQueryParser();
            sqlQuer.Sql(@"  select distinct car_config_id,car_config_code   ,CAR_BRAND_CODE, CAR_BRAND_CN
                            from v_ve_base_cartypeconfig 
                           where  is_enable='1' 
                             and car_config_code in(");
            int index = 0;
            foreach (string item in (CAR_CONFIG_CODES ?? string.Empty).Split(','))
            {
                // Surrounding spaces and single quotes are stripped and empty items skipped. "'A',
                // B,," yields CAR_CONFIG_CODE0 = A and CAR_CONFIG_CODE1 = B, and the clause
                // becomes in(@CAR_CONFIG_CODE0,@CAR_CONFIG_CODE1). A null argument is treated as
                // an empty string.
                string code = item.Trim().Trim('\'').Trim();
                if (code == "")
                {
                    continue;
                }
                string key = "CAR_CONFIG_CODE" + index;
                mydic[key] = code;
                // index counts kept codes rather than raw items, so only the first kept parameter
                // has no leading comma.
                sqlQuer.Sql(key, (index > 0 ? "," : "") + "@" + key);
                index++;
            }
            sqlQuer.Sql(")");
            return sqlQuer.Query(mydic);
        }

        public DataTable GetCarBrand()
        {
            // Returns the distinct enabled brands with their Chinese names; the empty dictionary
            // supplies no parameters.
            Dictionary<string, string> mydic = new Dictionary<string, string>();
            SqlQueryParser sqlQuer = new SqlQueryParser();
            sqlQuer.Sql(@"  SELECT distinct CAR_BRAND_CODE, CAR_BRAND_CN
                              FROM T_MDM_CAR_BRAND
                             WHERE IS_ENABLE = '1'");
            return sqlQuer.Query(mydic);
        }

        /// <summary>
        /// 相同车型是否已存在替代类型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryReplaceZoreExists(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Returns the enabled level-0 rows for a configuration, which shows whether the
            // configuration is already in the replacement list.
            SqlQueryParser sqlQuer = new SqlQueryParser();
            sqlQuer.Sql(@"SELECT *
                          FROM T_VE_DB_REPLACE_CAR_CONFIG G
                         WHERE G.REPLACE_LEVEL = '0'
                           AND G.IS_ENABLE = '1'
                        ");
            sqlQuer.Sql("CAR_CONFIG_ID", "   AND G.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            DataTable dt = sqlQuer.Query(dicParam, tran);
            return dt;
        }
    }
}
