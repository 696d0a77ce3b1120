/*
 * Reads and maintains the set of car configuration and colour pairs that are kept out of online
 * stock assignment, stored in T_VE_DB_ASSIGN_OFFLINE with history copies in
 * T_VE_DB_ASSIGN_OFFLINE_LOG. The two list queries left-join the configuration-colour view to that
 * table, so each supplied pair appears whether or not it has a setting. CheckIsNotInOnlineAssign
 * reuses the transactional query and narrows it in memory to one base series.
 * SaveNotOnlineAssignConfig first switches every enabled row off, then for each submitted row
 * either logs and updates the existing pair or inserts a new one, all on the caller's transaction.
 * The remaining methods log, update or insert single rows, using ASSIGN_OFFLINE_ID and
 * UPDATE_CONTROL_ID to find the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EVRILIO.Tools;
using VELTALIX.TEC.Data;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 不参与在线库存分配车型设置DAL
    /// </summary>
    public class DNotOnlineAssignCarConfig
    {
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/不参与在线库存分配车型设置/";
        #region 不参与在线库存分配车型设置
        #region 查询车型配置带出参与在线分配标记列表
        /// <summary>
        /// 查询车型配置带出参与在线分配标记列表
        /// </summary>
        /// <param name="tran">数据库访问实体</param>
        /// <param name="dicParam">数据源集合</param>
        /// <returns>参数集合</returns>
        public DataTable QueryNotOnlineAssignCarConfigConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The SQL is built by appending fragments in order, so every filter must be appended
            // before the closing ") B ORDER BY" fragment.
            SqlQueryParser parser = new SqlQueryParser();
            // Because of the LEFT JOIN, each view pair with supply status SP or TP comes back with
            // its setting, or with null B columns when it has none. NVL then reports
            // ASSIGN_OFFLINE_ID as 0, and DECODE maps '1' to 启用, '0' to 停用 and anything else to an
            // empty name. The join also matches on brand, so a setting saved under another brand
            // does not attach.
            parser.Sql(@"SELECT DISTINCT B.*
              FROM (SELECT A.CAR_BRAND_CODE, /* 品牌编码*/
                           A.CAR_BRAND_CN, /* 品牌名称*/
                           A.CAR_CONFIG_ID, /* 车型配置ID*/
                           A.CAR_CONFIG_CODE, /*车型配置编码*/
                           A.CAR_COLOR_ID, /* 颜色ID*/
                           A.CAR_COLOR_NAMECODE, /*车身颜色*/
                           A.BASE_SERIES_ID, /* 基准车系ID*/
                           A.BASE_SERIES_CNCODE, /*基准车系*/
                           A.CAR_SERIES_ID, /*车系ID*/
                           A.CAR_SERIES_CNCODE, /*车系*/
                           A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                           NVL(B.ASSIGN_OFFLINE_ID, 0) ASSIGN_OFFLINE_ID, /*不参与在线分配车型ID*/
                           B.IS_ENABLE, /*是否可用*/
                           B.UPDATE_CONTROL_ID, /*并发控制ID*/
                           DECODE(B.IS_ENABLE, '1', '启用', decode(B.IS_ENABLE,'0','停用','')) IS_ENABLE_NAME /*是否可用*/
                      FROM V_VE_BASE_CARTYPECONFIGCOLOR A
                      LEFT JOIN T_VE_DB_ASSIGN_OFFLINE B
                        ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                       AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                       AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                       --AND B.IS_ENABLE = '1'
                     WHERE 
                          A.SUPPLY_STATUS IN ('SP', 'TP')  
                        ");
            // The ID list is written into the SQL text rather than bound, with each item quoted by
            // ToSqlInList. An empty value adds no filter.
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && dicParam["CAR_CONFIG_IDS"].ToString() != "")
            {//车型配置IDS
                // For example, "101, 102" becomes AND A.CAR_CONFIG_ID IN ('101','102').
                parser.Sql(@"AND A.CAR_CONFIG_ID IN  (" + ToSqlInList(dicParam["CAR_CONFIG_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && dicParam["CAR_COLOR_IDS"].ToString() != "")
            {//颜色IDS
                parser.Sql(@"AND A.CAR_COLOR_ID IN  (" + ToSqlInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }

            // The filter works three ways: no key or an empty value means no filter; "-1" means
            // pairs with no setting; any other value is bound as @IS_ENABLE.
            if (dicParam.ContainsKey("IS_ENABLE") && dicParam["IS_ENABLE"].ToString() != "")
            {//是否可用
                if (dicParam["IS_ENABLE"].ToString() == "-1")
                {
                    // With the LEFT JOIN, a null B.IS_ENABLE selects pairs that have never been
                    // saved to the exclusion table, as well as rows saved with a null flag.
                    parser.Sql(@" AND B.IS_ENABLE  is null ");
                }
                else
                {
                    parser.Sql("IS_ENABLE", @" AND B.IS_ENABLE =@IS_ENABLE ");
                }
            }

            // The brand filter uses the bound parameter CAR_BRAND_CODE. CheckIsNotInOnlineAssign
            // fills that key from #CAR_BRAND_CODE#.
            parser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /* 品牌编码*/");

            // This closes the inner select. The outer DISTINCT removes identical rows, and the
            // result is sorted by small car type code and then configuration code.
            parser.Sql(@" ) B
                                 ORDER BY 
                                 B.SMALL_CAR_TYPE_CODE,
                                 B.CAR_CONFIG_CODE
                        ");
            // The query runs with the caller's transaction, which is how CheckIsNotInOnlineAssign
            // calls it.
            return parser.Query(dicParam, tran);
        }
        #endregion

        #region 车型配置带出参与在线分配标记列表 分页
        /// <summary>
        /// 车型配置带出参与在线分配标记列表 分页
        /// </summary>
        /// <param name="dicParam">数据源集合</param>
        /// <returns>参数集合</returns>
        public DataTable QueryNotOnlineAssignCarConfigConfigPage(IDictionary<string, string> dicParam)
        {
            // The SQL and filters match QueryNotOnlineAssignCarConfigConfig, except for the extra
            // constant column and the null transaction.
            SqlQueryParser parser = new SqlQueryParser();
            // IS_SELECTED is the constant '0' on every row. Because it is constant, it does not
            // change what DISTINCT removes.
            parser.Sql(@"SELECT DISTINCT B.*
              FROM (SELECT  '0' IS_SELECTED, A.CAR_BRAND_CODE, /* 品牌编码*/
                           A.CAR_BRAND_CN, /* 品牌名称*/
                           A.CAR_CONFIG_ID, /* 车型配置ID*/
                           A.CAR_CONFIG_CODE, /*车型配置编码*/
                           A.CAR_COLOR_ID, /* 颜色ID*/
                           A.CAR_COLOR_NAMECODE, /*车身颜色*/
                           A.BASE_SERIES_ID, /* 基准车系ID*/
                           A.BASE_SERIES_CNCODE, /*基准车系*/
                           A.CAR_SERIES_ID, /*车系ID*/
                           A.CAR_SERIES_CNCODE, /*车系*/
                           A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                           NVL(B.ASSIGN_OFFLINE_ID, 0) ASSIGN_OFFLINE_ID, /*不参与在线分配车型ID*/
                           B.IS_ENABLE, /*是否可用*/
                           B.UPDATE_CONTROL_ID, /*并发控制ID*/
                           DECODE(B.IS_ENABLE, '1', '启用',decode(B.IS_ENABLE,'0','停用','')) IS_ENABLE_NAME /*是否可用*/
                      FROM V_VE_BASE_CARTYPECONFIGCOLOR A
                      LEFT JOIN T_VE_DB_ASSIGN_OFFLINE B
                        ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                       AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
                       AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                       --AND B.IS_ENABLE = '1'
                     WHERE 
                          A.SUPPLY_STATUS IN ('SP', 'TP')  
                        ");
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && dicParam["CAR_CONFIG_IDS"].ToString() != "")
            {//车型配置IDS
                parser.Sql(@"AND A.CAR_CONFIG_ID IN  (" + ToSqlInList(dicParam["CAR_CONFIG_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && dicParam["CAR_COLOR_IDS"].ToString() != "")
            {//颜色IDS
                parser.Sql(@"AND A.CAR_COLOR_ID IN  (" + ToSqlInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }

            if (dicParam.ContainsKey("IS_ENABLE") && dicParam["IS_ENABLE"].ToString() != "")
            {//是否可用
                if (dicParam["IS_ENABLE"].ToString() == "-1")
                {
                    parser.Sql(@" AND B.IS_ENABLE  is null ");
                }
                else
                {
                    parser.Sql("IS_ENABLE", @" AND B.IS_ENABLE =@IS_ENABLE ");
                }
            }

            parser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /* 品牌编码*/");

            parser.Sql(@" ) B
                                 ORDER BY 
                                 B.SMALL_CAR_TYPE_CODE,
                                 B.CAR_CONFIG_CODE
                        ");
            // A null transaction is passed, so this query runs outside any caller's transaction.
            return parser.Query(dicParam, null);
        }
        #endregion

        /// <summary>
        /// 将逗号分隔的ID列表转换为带引号的SQL IN列表
        /// </summary>
        /// <param name="ids">逗号分隔的ID</param>
        /// <returns>SQL IN列表</returns>
        private static string ToSqlInList(string ids)
        {
            // Splits the input on commas and quotes each piece. For example, " 'A', B'C " gives
            // 'A','B''C', and "1,,2" gives '1','','2' because empty pieces are kept.
            List<string> items = new List<string>();
            foreach (string item in ids.Split(','))
            {
                // Whitespace is trimmed first and then single quotes at both ends. Any quote left
                // inside is doubled on the next line, so it stays part of the value and does not
                // end the literal.
                string value = item.Trim().Trim('\'');
                items.Add("'" + value.Replace("'", "''") + "'");
            }
            // The items are joined with bare commas, ready to sit inside the IN ( ) that the
            // callers write around them.
            return string.Join(",", items);
        }

        #region 检查是否存在于在线分配表中
        /// <summary>
        /// 检查是否存在于在线分配表中
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParameter">参数集合</param>
        /// <returns>参数名-参数值</returns>
        public IDictionary<string, string> CheckIsNotInOnlineAssign(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Guard clauses. The transaction, the dictionary and the three #-wrapped keys are
            // required, and an empty string counts as missing.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }

            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }

            if (!dicParameter.ContainsKey("#BASE_SERIES_ID#") || string.IsNullOrEmpty(dicParameter["#BASE_SERIES_ID#"]))
            {
                throw new DataAccessException("参数#BASE_SERIES_ID#不能为空");
            }

            if (!dicParameter.ContainsKey("#CAR_COLOR_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_COLOR_ID#"]))
            {
                throw new DataAccessException("参数#CAR_COLOR_ID#不能为空");
            }

            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            }
            IDictionary<string, string> dicReturn = new Dictionary<string, string>();
            bool blnReturnFlag = true;			//消息返回标记
            string strMsg = string.Empty;		//提示信息

            // The query reads plain key names, so the local dictionary gets them from the
            // #-wrapped inputs. For example, #CAR_COLOR_ID# "C1" becomes CAR_COLOR_IDS "C1", which
            // filters A.CAR_COLOR_ID IN ('C1'). A comma-separated colour value would therefore
            // widen the filter to several colours.
            IDictionary<string, string> dicParameterLocal = ObjectExtentions.DicConstruct(dicParameter);
            dicParameterLocal["#CAR_BRAND_CODE#"] = dicParameter["#CAR_BRAND_CODE#"];
            dicParameterLocal["#BASE_SERIES_ID#"] = dicParameter["#BASE_SERIES_ID#"];
            dicParameterLocal["#CAR_COLOR_ID#"] = dicParameter["#CAR_COLOR_ID#"];
            dicParameterLocal["CAR_BRAND_CODE"] = dicParameter["#CAR_BRAND_CODE#"];
            dicParameterLocal["CAR_COLOR_IDS"] = dicParameter["#CAR_COLOR_ID#"];
            // SQL narrows the rows by brand and colour only. The base series is matched afterwards
            // in memory.
            DataTable dt = QueryNotOnlineAssignCarConfigConfig(tran, dicParameterLocal);
            // The series match is an exact string comparison between the column's ToString and the
            // input. A null table is treated as no rows.
            DataRow[] rows = dt == null ? new DataRow[0] : dt.Rows.Cast<DataRow>()
                .Where(r => r["BASE_SERIES_ID"].ToString() == dicParameter["#BASE_SERIES_ID#"]).ToArray();
            // No row means the brand, series and colour combination has no supplied configuration
            // in the view. That case reports flag "0" with 数据异常.
            if (rows.Length > 0)
            {
                // Only rows for the requested brand, series and colour are read. The result is "1"
                // when any of them has IS_ENABLE = '1'. A pair that was never saved has a null
                // IS_ENABLE, so it falls into the "not in" branch.
                if (rows.Any(r => r["IS_ENABLE"].ToString() == "1"))
                {
                    blnReturnFlag = true;
                    strMsg = "该采购单在不参与在线库存分配车型信息中";
                }
                else
                {
                    blnReturnFlag = false;
                    strMsg = "该采购单不在不参与在线库存分配车型信息中";
                }
            }
            else
            {
                blnReturnFlag = false;
                strMsg = "数据异常";
            }

            // Both the "not in" case and the data-error case return "0". Callers can tell them
            // apart only by the reminder message.
            dicReturn[MessageType.消息返回标记] = blnReturnFlag ? "1" : "0";
            dicReturn[MessageType.用户提醒信息] = strMsg;
            return dicReturn;
        }
        #endregion

        #region 不参与在线库存分配车型设置保存
        /// <summary>
        /// 不参与在线库存分配车型设置
        /// </summary>
        /// <param name="tran">数据库访问实体</param>
        /// <param name="dic">dic["TABLE"]数据集合</param>
        /// <returns>返回值</returns>
        public string SaveNotOnlineAssignConfig(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, object> dic)
        {
            // The three StringBuilders are declared once outside the loop and cleared after each
            // use, so one iteration's SQL never carries into the next.
            DataTable dtList = new DataTable();
            IDictionary<string, string> htpar = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();
            StringBuilder strUpdate = new StringBuilder();
            StringBuilder strInsert = new StringBuilder();
            string strVer = string.Empty;
            string glcompound = string.Empty;
            string strCentralized = string.Empty;
            SqlQueryParser parser = new SqlQueryParser();
            // Every enabled row in the table, for any brand, is switched off first. After the
            // loop, the only enabled rows are submitted ones saved with '1'. The submitted table
            // therefore acts as the full enabled set.
            parser.Sql(" UPDATE T_VE_DB_ASSIGN_OFFLINE B SET B.IS_ENABLE='0' WHERE B.IS_ENABLE='1' ");
            // An empty parameter dictionary is passed because the statement has no parameters. It
            // runs on the caller's transaction, so a later exception in the loop leaves the
            // rollback to the caller.
            parser.Update(new Dictionary<string, string> { }, tran);

            // With zero rows in TABLE, only the reset above takes effect and the method returns
            // "1".
            dtList = dic["TABLE"] as DataTable;//传递过来的表格数据
            for (int i = 0; i < dtList.Rows.Count; i++)
            {
                // Each row becomes a string dictionary, and the operator comes from
                // dic["USER_ID"]. IS_ENABLE defaults to "1" only when the column is absent, not
                // when it holds an empty value.
                htpar = dtList.Rows[i].ToDict();
                htpar["USER_ID"] = dic["USER_ID"].ToString();//操作人
                if (!htpar.ContainsKey("IS_ENABLE"))
                {
                    htpar["IS_ENABLE"] = "1";
                }

                if (htpar.Count <= 0)
                {
                    throw new DataAccessException("不参与在线库存分配车型设置DataTable不存在");
                }

                if (!htpar.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(htpar["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("参数#CAR_CONFIG_ID#不能为空");
                }
                if (!htpar.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(htpar["CAR_COLOR_ID"].ToString()))
                {
                    throw new DataAccessException("参数#CAR_COLOR_ID#不能为空");
                }
                if (!htpar.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(htpar["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
                }
                if (!htpar.ContainsKey("USER_ID") || string.IsNullOrEmpty(htpar["USER_ID"].ToString()))
                {
                    throw new DataAccessException("参数#USER_ID#不能为空");
                }
                if (!htpar.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(htpar["IS_ENABLE"].ToString()))
                {
                    throw new DataAccessException("状态值不能为空");
                }
                // The pattern accepts exactly "0" or "1". Values such as "10" or " 1" are
                // rejected.
                if (!Regex.IsMatch(htpar["IS_ENABLE"].ToString(), @"^[0-1]$"))
                {
                    throw new DataAccessException("参数#IS_ENABLE#只能为0或者1");
                }

                //根据车型配置和颜色  组合确定一条数据，返回主键ID,创建人，创建时间 用于更新操作
                DataTable dtQU_ID = QueryCAR_CONFIG_ID(htpar, tran);
                
                // SROW is the count of existing rows for this configuration and colour, across all
                // brands. Above zero means log then update; zero means insert.
                int count = 0;
                int count2 = 0;
                // Rows[0] always exists because a COUNT(*) query returns exactly one row.
                if (Convert.ToInt32(dtQU_ID.Rows[0]["SROW"].ToString()) > 0)
                {
                    #region 更新不参与在线分配车型日志表
                    // Before the update, every current row for the pair is copied to the log.
                    // Because the reset at the top already ran, a previously enabled row is logged
                    // with IS_ENABLE '0'.
                    strSql.Append(@"
                       INSERT INTO  T_VE_DB_ASSIGN_OFFLINE_LOG A   /*不参与在线库存分配车型设置日志*/
                      (
                      A.ASSIGN_OFFLINE_ID,
                             A.CAR_SERIES_ID,
                             A.BASE_SERIES_ID,
                             A.SMALL_CAR_TYPE_ID,
                             A.CAR_CONFIG_ID,
                             A.CAR_COLOR_ID,
                             A.CAR_BRAND_CODE,
                             A.THIRTEENPNAME,
                             A.CREATOR,
                             A.CREATED_DATE,
                             A.MODIFIER,
                             A.LAST_UPDATED_DATE,
                             A.IS_ENABLE,
                             A.UPDATE_CONTROL_ID
                      )
                      SELECT    
                             B.ASSIGN_OFFLINE_ID,
                             B.CAR_SERIES_ID,
                             B.BASE_SERIES_ID,
                             B.SMALL_CAR_TYPE_ID,
                             B.CAR_CONFIG_ID,
                             B.CAR_COLOR_ID,
                             B.CAR_BRAND_CODE,
                             B.THIRTEENPNAME,
                             B.CREATOR,
                             B.CREATED_DATE,
                             B.MODIFIER,
                             B.LAST_UPDATED_DATE,
                             B.IS_ENABLE,
                             B.UPDATE_CONTROL_ID
                      FROM  T_VE_DB_ASSIGN_OFFLINE B   /*仓库资金专营店设置日志表*/
                      WHERE 1=1
                      AND B.CAR_CONFIG_ID =@CAR_CONFIG_ID 
                      AND B.CAR_COLOR_ID=@CAR_COLOR_ID");
                    // Only the listed names are bound. Since SROW was above zero, at least one row
                    // should be copied, so fewer than one is treated as failure.
                    count = SqlQueryParser.Update(strSql.ToString(), htpar, tran
                                         , "CAR_CONFIG_ID", "CAR_COLOR_ID");

                    
                    if (count < 1)
                    {
                        throw new DataAccessException("更新日志失败！");
                    }
                    // Without this Clear, the next iteration would append a second INSERT to the
                    // same builder.
                    strSql.Clear();
                    #endregion

                    #region 更新不参与在线分配车型
                    //更新不参与在线分配车型
                    strUpdate.Append(@"
                                       UPDATE  T_VE_DB_ASSIGN_OFFLINE A 	/*不参与在线分配车型*/
                                       SET 
                                       A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                       A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                       A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                                       A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                      WHERE 1=1  
                                      AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID
                                      AND A.CAR_COLOR_ID=@CAR_COLOR_ID");
                    // IS_ENABLE is taken from the submitted row here, unlike the insert branch
                    // below.
                    count2 = SqlQueryParser.Update(strUpdate.ToString(), htpar, tran
                                         , "USER_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID", "IS_ENABLE");


                    if (count2 < 1)
                    {
                        throw new DataAccessException("更新不参与在线分配车型失败！");
                    }
                    strUpdate.Clear();
                    #endregion
                }
                else
                {
                    #region 新增默认车型不参与在线分配库存
                    // The new row takes series, base series, type and configuration code from the
                    // configuration view. Colour, brand and user come from parameters. IS_ENABLE
                    // is written as the literal 1 whatever the submitted row holds.
                    strInsert.Append(@"
                            INSERT INTO  T_VE_DB_ASSIGN_OFFLINE A   /*不参与在线分配车型*/
                          (
                             A.ASSIGN_OFFLINE_ID,
                             A.CAR_SERIES_ID,
                             A.BASE_SERIES_ID,
                             A.SMALL_CAR_TYPE_ID,
                             A.CAR_CONFIG_ID,
                             A.CAR_COLOR_ID,
                             A.CAR_BRAND_CODE,
                             A.THIRTEENPNAME,
                             A.CREATOR,
                             A.CREATED_DATE,
                             A.MODIFIER,
                             A.LAST_UPDATED_DATE,
                             A.IS_ENABLE,
                             A.UPDATE_CONTROL_ID
                          )
                      
                            SELECT  
                             SYS_GUID(),  /*ASSIGN_OFFLINE_ID:不参与在线分配车型ID*/
                            CAR_SERIES_ID,  /*CAR_SERIES_ID:车系ID*/
                            BASE_SERIES_ID,  /*BASE_SERIES_ID:基准车系ID*/
                            SMALL_CAR_TYPE_ID CAR_TYPE_ID,  /*CAR_TYPE_ID:车型ID*/
                            CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                            @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                            @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                            CAR_CONFIG_CODE ,  /*THIRTEENPNAME:车型配置*/
                            @USER_ID,  /*CREATOR:创建人*/
                            systimestamp,              /*CREATED_DATE:创建时间*/
                            @USER_ID,  /*MODIFIER:最后更新人员*/
                            SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                            1,  /*IS_ENABLE:是否可用*/
                            SYS_GUID()  /*UPDATE_CONTROL_ID:并发控制字段*/
                            FROM V_VE_BASE_CARTYPECONFIG WHERE CAR_CONFIG_ID=@CAR_CONFIG_ID
                            ");

                    // If CAR_CONFIG_ID is not in V_VE_BASE_CARTYPECONFIG, the SELECT yields no
                    // rows, count2 is 0 and the save throws.
                    count2 = SqlQueryParser.Update(strInsert.ToString(), htpar, tran
                                         , "CAR_COLOR_ID", "CAR_BRAND_CODE", "USER_ID", "CAR_CONFIG_ID");

                    if (count2 < 1)
                    {
                        throw new DataAccessException("更新不参与在线分配车型失败！");
                    }
                    strInsert.Clear();
                    #endregion
                }
            }

            // "1" is returned only after every row has succeeded. Any failure before this point
            // throws instead.
            return "1";
        }

        #endregion
        #endregion

        #region 非DNS库存外部支持车型--
        /// <summary>
        /// 根据车型配置和颜色  组合确定一条数据，返回主键ID,创建人，创建时间 用于更新操作
        /// </summary>
        /// <param name="dicParam">集合[IS_ENABLE][CAR_CONFIG_ID][CAR_COLOR_ID][CAR_BRAND_CODE]</param>
        /// <returns>返回集合</returns>
        public DataTable Query_Car_Config_ID(IDictionary<string, string> dicParam)
        {
            // Finds existing settings by status, configuration, colour and brand. No transaction
            // is passed to the query.
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"  /*根据车型配置和颜色  组合确定一条数据，返回主键ID,创建人，创建时间 用于更新操作*/            
                                 SELECT  
                                 B.ASSIGN_OFFLINE_ID,
                                 B.IS_ENABLE,
                                 B.CREATOR,B.CREATED_DATE,
                                 B.UPDATE_CONTROL_ID
                                 FROM T_VE_DB_ASSIGN_OFFLINE B 
                        ");
            // The WHERE keyword sits in the IS_ENABLE fragment, and the next three fragments begin
            // with AND after it. With a single bound value, IN(@IS_ENABLE) acts as equality.
            parser.Sql("IS_ENABLE", @"         WHERE B.IS_ENABLE IN(@IS_ENABLE) ");
            parser.Sql("CAR_CONFIG_ID", @"         AND B.CAR_CONFIG_ID =@CAR_CONFIG_ID ");
            parser.Sql("CAR_COLOR_ID", @"         AND B.CAR_COLOR_ID =@CAR_COLOR_ID ");
            parser.Sql("CAR_BRAND_CODE", @"         AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE  ");

            return parser.Query(dicParam);
        }

        #region 更新日志表
        /// <summary>
        /// 更新日志表
        /// </summary>
        /// <param name="tran">数据库实体</param>
        /// <param name="dicParam">集合</param>
        /// <returns>返回受影响行数</returns>
        public int UpdateOffline_id(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Copies the single row matching the status, ID and current control ID into the log,
            // and returns the count. The count is 0 when the control ID is stale or the status
            // differs. Call this before Update_Offline with the same dictionary, because that
            // update replaces UPDATE_CONTROL_ID and this WHERE would then match nothing.
            int count = SqlQueryParser.Update(@"  INSERT INTO  T_VE_DB_ASSIGN_OFFLINE_LOG A   /*不参与在线库存分配车型设置日志*/
                      (
                      A.ASSIGN_OFFLINE_ID,
                             A.CAR_SERIES_ID,
                             A.BASE_SERIES_ID,
                             A.CAR_TYPE_ID,
                             A.CAR_CONFIG_ID,
                             A.CAR_COLOR_ID,
                             A.CAR_BRAND_CODE,
                             A.THIRTEENPNAME,
                             A.CREATOR,
                             A.CREATED_DATE,
                             A.MODIFIER,
                             A.LAST_UPDATED_DATE,
                             A.IS_ENABLE,
                             A.UPDATE_CONTROL_ID
                      )
                      SELECT    
                             B.ASSIGN_OFFLINE_ID,
                             B.CAR_SERIES_ID,
                             B.BASE_SERIES_ID,
                             B.CAR_TYPE_ID,
                             B.CAR_CONFIG_ID,
                             B.CAR_COLOR_ID,
                             B.CAR_BRAND_CODE,
                             B.THIRTEENPNAME,
                             B.CREATOR,
                             B.CREATED_DATE,
                             B.MODIFIER,
                             B.LAST_UPDATED_DATE,
                             B.IS_ENABLE,
                             B.UPDATE_CONTROL_ID
                      FROM  T_VE_DB_ASSIGN_OFFLINE B   /*仓库资金专营店设置日志表*/
                      WHERE B.IS_ENABLE IN(@IS_ENABLE)  
                      AND B.ASSIGN_OFFLINE_ID =@ASSIGN_OFFLINE_ID 
                      AND B.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID "
                                 , dicParam, tran, "IS_ENABLE", "ASSIGN_OFFLINE_ID", "UPDATE_CONTROL_ID"
                                 );
            return count;
        }
        #endregion
        #region 更新DNS库存外部支持车型设置
        /// <summary>
        /// 更新DNS库存外部支持车型设置
        /// </summary>
        /// <param name="tran">数据库实体</param>
        /// <param name="dicParam">集合</param>
        /// <returns>返回受影响行数</returns>
        public int Update_Offline(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Uses optimistic concurrency: the row must still carry the caller's
            // UPDATE_CONTROL_ID, and a new SYS_GUID replaces it. The same @IS_ENABLE is used in
            // SET and WHERE, so only rows already in that status match. For example, "0" updates
            // only rows that are '0' and leaves them '0'.
            int count = SqlQueryParser.Update(@"  UPDATE  T_VE_DB_ASSIGN_OFFLINE A 	/*不参与在线分配车型*/
                                      SET 
                                       A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                       A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                       A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                                       A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                      WHERE A.IS_ENABLE IN(@IS_ENABLE)  
                                      AND A.ASSIGN_OFFLINE_ID=@ASSIGN_OFFLINE_ID
                                      AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
                                 , dicParam, tran,
                                 "USER_ID", "IS_ENABLE", "ASSIGN_OFFLINE_ID", "UPDATE_CONTROL_ID");


            // A return of 0 means no row matched the ID, control ID and status together.
            return count;
        }
        #endregion
        #region 新增经销商库存外部支持车型设置
        /// <summary>
        /// 新增经销商库存外部支持车型设置
        /// </summary>
        /// <param name="tran">数据库实体</param>
        /// <param name="dicParam">集合</param>
        /// <returns>返回受影响行数</returns>
        public int Update_Distribute(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike the save branch, the caller supplies ASSIGN_OFFLINE_ID and the creation time.
            // CREATED_DATE must be text in the 'YYYY-MM-DD HH24:MI:SS' shape for TO_DATE.
            // IS_ENABLE is fixed at 1, and an unknown CAR_CONFIG_ID inserts nothing and returns 0.
            int count = SqlQueryParser.Update(@"  INSERT INTO  T_VE_DB_ASSIGN_OFFLINE A   /*不参与在线分配车型*/
                          (
                             A.ASSIGN_OFFLINE_ID,
                             A.CAR_SERIES_ID,
                             A.BASE_SERIES_ID,
                             A.CAR_TYPE_ID,
                             A.CAR_CONFIG_ID,
                             A.CAR_COLOR_ID,
                             A.CAR_BRAND_CODE,
                             A.THIRTEENPNAME,
                             A.CREATOR,
                             A.CREATED_DATE,
                             A.MODIFIER,
                             A.LAST_UPDATED_DATE,
                             A.IS_ENABLE,
                             A.UPDATE_CONTROL_ID
                          )
                      
                            SELECT  
                            @ASSIGN_OFFLINE_ID,  /*ASSIGN_OFFLINE_ID:不参与在线分配车型ID*/
                            CAR_SERIES_ID,  /*CAR_SERIES_ID:车系ID*/
                            BASE_SERIES_ID,  /*BASE_SERIES_ID:基准车系ID*/
                            SMALL_CAR_TYPE_ID CAR_TYPE_ID,  /*CAR_TYPE_ID:车型ID*/
                            CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                            @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                            @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                            CAR_CONFIG_CODE THIRTEENPNAME,  /*THIRTEENPNAME:车型配置*/
                            @USER_ID,  /*CREATOR:创建人*/
                            TO_DATE(@CREATED_DATE,'YYYY-MM-DD HH24:MI:SS'),              /*CREATED_DATE:创建时间*/
                            @USER_ID,  /*MODIFIER:最后更新人员*/
                            SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                            1,  /*IS_ENABLE:是否可用*/
                            SYS_GUID()  /*UPDATE_CONTROL_ID:并发控制字段*/
                            
                            FROM V_VE_BASE_CARTYPECONFIG WHERE CAR_CONFIG_ID=@CAR_CONFIG_ID"
                                 , dicParam, tran, "ASSIGN_OFFLINE_ID", "CAR_COLOR_ID", "CAR_BRAND_CODE"
                                 , "USER_ID", "CREATED_DATE", "CAR_CONFIG_ID");
            return count;
        }
        #endregion

        #region 根据车型配置和颜色  组合确定一条数据，返回主键ID,创建人，创建时间 用于更新操作
        /// <summary>
        /// 根据车型配置和颜色查询已存在的记录数
        /// </summary>
        /// <param name="dicParam">参数列表</param>
        /// <param name="tran">事物实体</param>
        /// <returns>返回集合</returns>
        public DataTable QueryCAR_CONFIG_ID(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // COUNT(*) always yields one row with SROW, which SaveNotOnlineAssignConfig reads as
            // Rows[0]. Brand is not part of the match.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"  
                                                   SELECT 
                                                   COUNT(*) SROW
                                                   FROM T_VE_DB_ASSIGN_OFFLINE
                        ");
            // WHERE is in the CAR_CONFIG_ID fragment, and the colour fragment continues with AND.
            parser.Sql("CAR_CONFIG_ID", @"     WHERE CAR_CONFIG_ID=@CAR_CONFIG_ID    /*18位码*/");
            parser.Sql("CAR_COLOR_ID", @"       AND CAR_COLOR_ID=@CAR_COLOR_ID   /*车系ID*/");
            // Only dicParam is passed to Query; the tran argument is not used by this call.
            return parser.Query(dicParam);
        }
        #endregion
        #endregion
    }
}
