/*
 * Keeps track of which dealers may use which purchase-funding types for each car brand, in
 * T_VE_DB_ORG_PURCASH_TYPE, joined with the type table and the type-brand link table. The query
 * methods build Oracle SQL through SqlQueryParser and run it in the caller's transaction.
 * SaveOrgPurcashType is the batch path: it asks QueryFundGroup whether the type is an
 * entrusted-loan type, and asks QueryPurcashTypeOnly whether enabled rows already exist. It then
 * disables those rows under a check on UPDATE_CONTROL_ID and inserts one row per listed dealer.
 * SaveOrgPurcashTypeSingle inserts a single dealer row only when none is enabled.
 * CheckOrgPurcashType turns QueryPurcashTypeForDLR into a flag and message.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule
{
    public class DOrgPurcashTypeConfigure
    {
        /// <summary>
        /// Returns one row per enabled type-brand pair. It is left-joined to WM_CONCAT lists of
        /// enabled dealers of ORG_TYPE 1 or 3, so a type with no dealers still appears, with null
        /// lists. IS_SELECTED is a constant 0 column.
        /// </summary>
        public DataTable QueryOrgPurcashType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT 0 AS IS_SELECTED,
                        A.PURCASH_TYPE_ID /*采购资金类型ID*/,
                        A.CAR_BRAND_CODE,
                        A.PURCASH_TYPE_NAME /*采购资金类型名称*/,
                        B.ORG_PURCASH_TYPE_ID_LIST /*专营店采购资金类型表ID列表*/,
                        B.UPDATE_CONTROL_ID_LIST /*并发控制ID列表*/,
                        B.DLR_ID_LIST /*专营店ID列表*/,
                        A.IS_ENABLE_NAME /*采购资金类型状态*/,
                        B.DLR_SHORT_NAME_LIST /*专营店名称列表*/
                    FROM (SELECT B.PURCASH_TYPE_ID,
                                B.PURCASH_TYPE_NAME,
                                A.CAR_BRAND_CODE,
                                DECODE(A.IS_ENABLE, '1', '启用', '0', '停用') IS_ENABLE_NAME
                            FROM T_VE_DB_PURCASH_TYPE_BRAND A
                            INNER JOIN T_VE_DB_PURCASH_TYPE B ON A.PURCASH_TYPE_ID =
                                                                B.PURCASH_TYPE_ID
                            WHERE B.IS_ENABLE = '1') A
                    LEFT JOIN (SELECT B.PURCASH_TYPE_ID,
                                    B.CAR_BRAND_CODE,
                                    WMSYS.WM_CONCAT(B.ORG_PURCASH_TYPE_ID) AS ORG_PURCASH_TYPE_ID_LIST,
                                    WMSYS.WM_CONCAT(B.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_ID_LIST,
                                    WMSYS.WM_CONCAT(B.DLR_ID) AS DLR_ID_LIST,
                                    WMSYS.WM_CONCAT(C.DLR_SHORT_NAME) AS DLR_SHORT_NAME_LIST
                                FROM T_VE_DB_ORG_PURCASH_TYPE B
                                INNER JOIN T_MDM_ORG_DLR C ON B.DLR_ID = C.DLR_ID
                                WHERE B.IS_ENABLE = '1'
                                AND C.IS_ENABLE = '1'
                                AND C.ORG_TYPE IN ('1','3')
                                GROUP BY B.PURCASH_TYPE_ID, B.CAR_BRAND_CODE) B ON A.PURCASH_TYPE_ID =
                                                                                    B.PURCASH_TYPE_ID
                                                                                AND A.CAR_BRAND_CODE =
                                                                                    B.CAR_BRAND_CODE

                    WHERE 1 = 1 ");
            // The generated IN-list parameter keys go into this copy, so the caller's dictionary
            // is not changed.
            IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicParameter);
            if (dicParameter.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE_LIST"]))
            {
                // The list filter and the single CAR_BRAND_CODE filter below are both ANDed, so
                // when both are given a row must satisfy both.
                AppendInList(sqlParser, dicQuery, "A.CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE_LIST"], "BRAND");
            }
            // 品牌编码
            sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // 采购状态类型ID
            if (dicParameter.ContainsKey("PURCASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParameter["PURCASH_TYPE_ID_LIST"]))
            {
                AppendInList(sqlParser, dicQuery, "A.PURCASH_TYPE_ID", dicParameter["PURCASH_TYPE_ID_LIST"], "PTYPE");
            }
            return sqlParser.Query(dicQuery, tran);
        }

        private static void AppendInList(SqlQueryParser sqlParser, IDictionary<string, string> dicQuery, string strColumn, string strList, string strKeyPrefix)
        {
            sqlParser.Sql("  AND  " + strColumn + " IN ( ");
            string separator = string.Empty;
            string[] items = strList.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Only items wrapped in a pair of single quotes are unwrapped, and doubled quotes
                // inside are turned back into one. A lone "'" is left as it is.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                if (item.Length == 0) continue;
                // The key uses the split index rather than a running count, so skipped items leave
                // gaps in the numbering while every key stays unique.
                string key = strKeyPrefix + "_" + i + "_V";
                dicQuery[key] = item;
                // separator is empty for the first bound item and a comma after it. This keeps the
                // list free of a leading comma.
                sqlParser.Sql(key, separator + "@" + key);
                separator = ",";
            }
            // When every item was empty, the clause becomes IN ( NULL ), which matches no row. A
            // blank list therefore filters everything out instead of producing invalid SQL.
            if (separator.Length == 0) sqlParser.Sql("NULL");
            sqlParser.Sql(" ) ");
        }

        /// <summary>
        /// 判断专营店和品牌是否可以使用该资金类型
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">专营店ID,品牌编码,采购资金类型ID</param>
        /// <returns></returns>
        public DataTable QueryPurcashTypeForDLR(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT B.DLR_ID, B.PURCASH_TYPE_ID, A.PURCASH_TYPE_NAME
                          FROM T_VE_DB_ORG_PURCASH_TYPE B
                         INNER JOIN (SELECT B.PURCASH_TYPE_ID, B.PURCASH_TYPE_NAME
                                       FROM T_VE_DB_PURCASH_TYPE_BRAND A
                                      INNER JOIN T_VE_DB_PURCASH_TYPE B ON A.PURCASH_TYPE_ID =
                                                                           B.PURCASH_TYPE_ID
                        ");

            // This fragment supplies the subquery's WHERE, and the next fragment continues with
            // AND. The subquery is well formed only when the brand is set, which the check above
            // makes sure of.
            sqlParser.Sql("CAR_BRAND_CODE", @"              WHERE A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            sqlParser.Sql(@"                AND A.IS_ENABLE = '1'
                                        AND B.IS_ENABLE = '1') A ON A.PURCASH_TYPE_ID =
                                                                    B.PURCASH_TYPE_ID
                         WHERE 1 = 1
                           AND B.IS_ENABLE = '1'
                        ");
            // The same brand filter is applied again to the outer dealer rows, so the dealer row
            // and the type-brand link must agree on the brand.
            sqlParser.Sql("CAR_BRAND_CODE", @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlParser.Sql("DLR_ID", @"  AND B.DLR_ID=@DLR_ID ");
            sqlParser.Sql("PURCASH_TYPE_ID", @"   AND B.PURCASH_TYPE_ID =@PURCASH_TYPE_ID ");
            return sqlParser.Query(dicParameter, tran);
        }

        /// <summary>
        /// 增加或修改专营店资金类型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void SaveOrgPurcashType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicParameter["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }

            // 查询条件
            IDictionary<string, string> dicQryParam = dicParameter.DicConstruct();
            dicQryParam["PURCASH_TYPE_ID"] = dicParameter["PURCASH_TYPE_ID"];
            dicQryParam["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
            bool entrust = this.QueryFundGroup(tran, dicQryParam); //资金类型属于 委托贷款款的类型

            // 查询专营店所属品牌是否存在采购资金类型
            DataTable dtData = this.QueryPurcashTypeOnly(tran, dicQryParam);
            // 增加采购类型
            string strAdd = @"INSERT INTO T_VE_DB_ORG_PURCASH_TYPE
                                        (
                                        ORG_PURCASH_TYPE_ID     /*专营店采购资金类型表ID*/
                                            ,DLR_ID             /*专营店ID列表*/ 
                                            ,PURCASH_TYPE_ID    /*采购资金类型ID*/
                                            ,IS_ENABLE          /*数据是否启用*/
                                            ,CREATED_DATE       /*创建时间*/
                                            ,CREATOR            /*创建人*/
                                            ,LAST_UPDATED_DATE  /*最后更新时间*/
                                            ,MODIFIER           /*最后更新人员*/
                                            ,UPDATE_CONTROL_ID  /*并发控制字段列表*/
                                            ,CAR_BRAND_CODE     /*品牌编码*/ 
                                        )
                                        SELECT                    
                                        SYS_GUID()              /*专营店采购资金类型表ID*/
                                        ,A.DLR_ID               /*专营店ID列表*/ 
                                        ,@PURCASH_TYPE_ID    /*车型配置ID*/
                                        ,1                      /*数据是否启用*/
                                        ,SYSDATE                /*创建时间*/
                                        ,@MODIFIER           /*创建人*/
                                        ,SYSDATE                /*最后更新时间*/
                                        ,@MODIFIER           /*最后更新人员*/
                                        ,SYS_GUID()             /*并发控制字段列表*/
                                        ,@CAR_BRAND_CODE     /*品牌编码*/ 
                                        FROM T_MDM_ORG_DLR A
                                        WHERE 1=1 " + StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"].ToString(), "A.DLR_ID", 600);
            // 修改采购类型
            int excuteCount;
            // Existing rows are found, so the old rows are changed before the new ones are
            // inserted.
            if (dtData != null && dtData.Rows != null && dtData.Rows.Count > 0 && dtData.Rows[0] != null)
            {
                // Without both the row-id list and the control-id list, nothing is disabled. At
                // most the blank-dealer update below runs.
                if (string.IsNullOrEmpty(dicParameter["ORG_PURCASH_TYPE_ID_LIST"])
                   || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID_LIST"]))
                {
                    // 当ID字段和并发字段为空且 传递的专营店列表或数据库的专营店列表有一方为空的时候 设置原资金资金类型为不可用状态
                    if (string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"].Split(',')[0]) || dicParameter["DLR_ID_LIST"].Split(',')[0] == "''")
                    {
                        // The dealer id is set to '', which Oracle stores as NULL. The condition
                        // comes from the caller's UPDATE_CONTROL_CONDITION, appended as raw SQL
                        // text.
                        string strUpdateCashTypeDlr = @"UPDATE T_VE_DB_ORG_PURCASH_TYPE 
                                          SET 
                                            DLR_ID           =''            /*参数值是否可用*/
                                            ,LAST_UPDATED_DATE  =SYSDATE      /*最后更新时间*/
                                            ,MODIFIER           =@MODIFIER /*最后更新人员*/
                                            ,UPDATE_CONTROL_ID  =SYS_GUID()   /*并发控制字段*/
                                          WHERE IS_ENABLE     =1
                                          AND CAR_BRAND_CODE  =@CAR_BRAND_CODE
                                          AND PURCASH_TYPE_ID =@PURCASH_TYPE_ID AND                                  
          " + dicParameter["UPDATE_CONTROL_CONDITION"];
                        excuteCount = SqlQueryParser.Update(strUpdateCashTypeDlr, dicParameter, tran, "MODIFIER", "PURCASH_TYPE_ID", "CAR_BRAND_CODE");
                    }
                }
                else
                {
                    // Item i of the row-id list pairs with item i of the control-id list, so both
                    // lists must have the same length.
                    string[] lstDlrID = dicParameter["ORG_PURCASH_TYPE_ID_LIST"].Split(',');
                    string[] lstUpdateId = dicParameter["UPDATE_CONTROL_ID_LIST"].Split(',');

                    if (lstDlrID.Length != lstUpdateId.Length)
                        throw new ConcurrencyException("保存失败");

                    StringBuilder sbUpdateCondition = new StringBuilder();
                    for (int i = 0; i < lstDlrID.Length; i++)
                    {
                        // Single quotes are doubled before the values are put into the SQL text.
                        // Example: ids "X,Y" with controls "c1,c2" give "(
                        // (ORG_PURCASH_TYPE_ID='X' AND UPDATE_CONTROL_ID='c1') OR
                        // (ORG_PURCASH_TYPE_ID='Y' AND UPDATE_CONTROL_ID='c2') )". Substring(2)
                        // removes the leading "OR".
                        sbUpdateCondition.AppendFormat("OR (ORG_PURCASH_TYPE_ID='{0}' AND UPDATE_CONTROL_ID='{1}') ", lstDlrID[i].Replace("'", "''"), lstUpdateId[i].Replace("'", "''"));
                        // The condition is rebuilt on every pass, and the value left after the
                        // last pass is the one used below.
                        dicParameter["UPDATE_CONTROL_CONDITION"] = string.Format("({0})", sbUpdateCondition.ToString().Substring(2));
                    }
                    // 启用字段 和停用字段需要单独拿出来
                    string strUpdateCashType = @"UPDATE T_VE_DB_ORG_PURCASH_TYPE 
                                          SET 
                                            IS_ENABLE           =0            /*参数值是否可用*/
                                            ,LAST_UPDATED_DATE  =SYSDATE      /*最后更新时间*/
                                            ,MODIFIER           =@MODIFIER /*最后更新人员*/
                                            ,UPDATE_CONTROL_ID  =SYS_GUID()   /*并发控制字段*/
                                          WHERE IS_ENABLE     =1
                                          AND CAR_BRAND_CODE  =@CAR_BRAND_CODE
                                          AND PURCASH_TYPE_ID =@PURCASH_TYPE_ID AND                                  
          " + dicParameter["UPDATE_CONTROL_CONDITION"];
                    excuteCount = SqlQueryParser.Update(strUpdateCashType, dicParameter, tran, "MODIFIER", "PURCASH_TYPE_ID", "CAR_BRAND_CODE");
                    // Only zero updated rows counts as a conflict: a row changed since the caller
                    // read it. If only some of the pairs match, no error is raised.
                    if (excuteCount == 0)
                    {
                        throw new ConcurrencyException("保存失败");
                    }
                }
                // 是委托贷款的类型时 只新增存在委托贷款的专营店
                if (!string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]) && dicParameter["DLR_ID_LIST"].Split(',').Length != 0 &&
                    !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"].Split(',')[0]) && dicParameter["DLR_ID_LIST"].Split(',')[0] != "''")
                {
                    // The number of comma-separated dealers the caller expects to be inserted.
                    int allowed = dicParameter["DLR_ID_LIST"].Split(',').Length;
                    // 需要修改的专营店列表
                    strAdd = strAdd + (!entrust ? "" : @"  AND A.DLR_ID IN (SELECT ec.dlr_id 
                       FROM T_VE_DB_ENTRUST_CREDIT ec
                      WHERE ec.is_enable = '1'
                        AND ec.purcash_type_id =@PURCASH_TYPE_ID)");
                    // The inserted-row count is compared with the expected count, but the method
                    // ends without error either way. A shortfall, such as dealers dropped by the
                    // entrust filter, is not reported.
                    if (allowed == SqlQueryParser.Update(strAdd, dicParameter, tran,
                        "PURCASH_TYPE_ID", "MODIFIER", "CAR_BRAND_CODE"))
                    {
                        return;
                    }
                }
            }
            else
            {
                // 如果在数据中未搜索出采购度类型 增加
                // 需要新增的专营店列表
                // 是委托贷款的类型
                if (!string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]) && dicParameter["DLR_ID_LIST"].Split(',').Length != 0 &&
                    !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"].Split(',')[0]) && dicParameter["DLR_ID_LIST"].Split(',')[0] != "''")
                {
                    int allowed = dicParameter["DLR_ID_LIST"].Split(',').Length;
                    strAdd = strAdd + (!entrust ? "" : @"  AND A.DLR_ID IN (SELECT ec.dlr_id 
                       FROM T_VE_DB_ENTRUST_CREDIT ec
                      WHERE ec.is_enable = '1'
                        AND ec.purcash_type_id =@PURCASH_TYPE_ID)");
                    if (allowed == SqlQueryParser.Update(strAdd, dicParameter, tran,
                        "PURCASH_TYPE_ID", "MODIFIER", "CAR_BRAND_CODE"))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 增加或修改专营店资金类型--单体数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void SaveOrgPurcashTypeSingle(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicParameter["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }

            // Only these four values are bound to the INSERT. The existence query below uses the
            // caller's full dictionary instead.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
            dicParam["PURCASH_TYPE_ID"] = dicParameter["PURCASH_TYPE_ID"];
            dicParam["DLR_ID"] = dicParameter["DLR_ID"];
            dicParam["MODIFIER"] = dicParameter["MODIFIER"];

            List<string> lstColumns = new List<string>();

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT T.IS_ENABLE,T.UPDATE_CONTROL_ID FROM T_VE_DB_ORG_PURCASH_TYPE T 
                     WHERE 1=1 AND T.IS_ENABLE='1'
                    ");
            sqlParser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlParser.Sql("PURCASH_TYPE_ID", " AND T.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            sqlParser.Sql("DLR_ID", " AND T.DLR_ID = @DLR_ID");
            DataTable tableData = sqlParser.Query(dicParameter, tran);
            // An enabled row is already there, so nothing is written and no error is raised.
            if (tableData != null && tableData.Rows.Count > 0)
            {
                // 已存在数据时不处理
            }
            else
            {
                StringBuilder sbData = new StringBuilder();
                sbData.Append(@" INSERT INTO T_VE_DB_ORG_PURCASH_TYPE 
                                 (ORG_PURCASH_TYPE_ID     /*专营店采购资金类型表ID*/
                                            ,DLR_ID             /*专营店ID列表*/ 
                                            ,PURCASH_TYPE_ID    /*采购资金类型ID*/
                                            ,IS_ENABLE          /*数据是否启用*/
                                            ,CREATED_DATE       /*创建时间*/
                                            ,CREATOR            /*创建人*/
                                            ,LAST_UPDATED_DATE  /*最后更新时间*/
                                            ,MODIFIER           /*最后更新人员*/
                                            ,UPDATE_CONTROL_ID  /*并发控制字段列表*/
                                            ,CAR_BRAND_CODE     /*品牌编码*/)
                                VALUES
                                  (SYS_GUID(),
                                   @DLR_ID /*专营店ID*/,
                                   @PURCASH_TYPE_ID /*采购资金类型ID*/,
                                   '1',
                                   SYSDATE,
                                   @MODIFIER,
                                   SYSDATE,
                                   @MODIFIER,
                                   SYS_GUID(),
                                   @CAR_BRAND_CODE /*车辆品牌编码*/)");
                // These are the parameter names SqlQueryParser.Update binds from dicParam for the
                // INSERT.
                lstColumns.AddRange(new string[] { "MODIFIER", "CAR_BRAND_CODE", "PURCASH_TYPE_ID", "DLR_ID" });
                int excuteCount = SqlQueryParser.Update(sbData.ToString(), dicParam, tran, lstColumns.ToArray());
                // A single-row INSERT ... VALUES that reports zero rows is treated as a
                // concurrency failure.
                if (excuteCount == 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }
        /// <summary>
        ///  查询品牌资金类型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        DataTable QueryPurcashTypeOnly(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@" SELECT
                        B.DLR_ID
                        ,B.PURCASH_TYPE_ID
                        ,A.PURCASH_TYPE_NAME
                        FROM T_VE_DB_ORG_PURCASH_TYPE B 
                        INNER JOIN T_VE_DB_PURCASH_TYPE A ON A.PURCASH_TYPE_ID=B.PURCASH_TYPE_ID
                        WHERE 1=1 
                        AND A.IS_ENABLE='1' 
                        AND B.IS_ENABLE='1' 
                        ");
            // 品牌编码
            sqlParser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // 专营店ID
            sqlParser.Sql("DLR_ID", "  AND B.DLR_ID=@DLR_ID");
            //采购状态类型ID
            sqlParser.Sql("PURCASH_TYPE_ID", "    AND B.PURCASH_TYPE_ID =@PURCASH_TYPE_ID ");
            return sqlParser.Query(dicParameter, tran);
        }

        /// <summary>
        /// 是否属于委贷
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        bool QueryFundGroup(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT count(0)
                          FROM t_ve_db_purcash_type pt
                         WHERE pt.fund_group = '2'
                           AND pt.is_enable = '1'
                        
                        ");
            // 资金类型
            sqlParser.Sql("PURCASH_TYPE_ID", " and   pt.purcash_type_id  =@PURCASH_TYPE_ID ");
            DataTable dt = sqlParser.Query(dicParameter, tran);
            // The count is compared as text, so any count other than 1 gives false.
            return dt.Rows[0][0].ToString() == "1";
        }
        /// <summary>
        /// 检查专营店是否可以使用资金类型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, string> CheckOrgPurcashType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicParameter["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_ID不能为空");
            }

            IDictionary<string, string> dicReturn = new Dictionary<string, string>();
            bool bReturn = true;
            string strMessage = string.Empty;
            DataTable dt = this.QueryPurcashTypeForDLR(tran, dicParameter);
            // Any returned row counts as permission, and the row's contents are not inspected.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0 && dt.Rows[0] != null)
            {
                bReturn = true;
                strMessage = "专营店可使用该资金类型";
            }
            else
            {
                // 专营店不存在可使用该采购类型
                bReturn = false;
                strMessage = "专营店不可使用该资金类型";
            }

            dicReturn[MessageType.消息返回标记] = bReturn ? "1" : "0";
            dicReturn[MessageType.用户提醒信息] = strMessage;
            return dicReturn;
        }
        /// <summary>
        /// 查询资金类型对应的品牌
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QueryCarBrandPurcashType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT 
                    A.CAR_BRAND_CODE
                    ,B.PURCASH_TYPE_ID
                    ,B.PURCASH_TYPE_NAME 
                    FROM T_VE_DB_PURCASH_TYPE_BRAND A INNER JOIN T_VE_DB_PURCASH_TYPE B 
                    ON A.PURCASH_TYPE_ID=B.PURCASH_TYPE_ID 
                    WHERE  A.IS_ENABLE='1' 
                    AND B.IS_ENABLE='1' ");
            IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicParameter);
            if (dicParameter.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE_LIST"]))
            {
                AppendInList(sqlParser, dicQuery, "A.CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE_LIST"], "BRAND");
            }
            // 品牌编码
            sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            return sqlParser.Query(dicQuery, tran);
        }

        /// <summary>
        /// 判断专营店和品牌是否可以使用该资金类型
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">专营店ID,品牌编码,采购资金类型ID</param>
        /// <returns></returns>
        public DataTable QueryDlrCanUseCashTypeBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT A.DLR_ID, A.PURCASH_TYPE_ID, C.PURCASH_TYPE_NAME, A.CAR_BRAND_CODE
                            FROM T_VE_DB_ORG_PURCASH_TYPE A
                           INNER JOIN T_VE_DB_PURCASH_TYPE_BRAND B ON A.PURCASH_TYPE_ID =
                                                                      B.PURCASH_TYPE_ID
                                                                  AND A.CAR_BRAND_CODE =
                                                                      B.CAR_BRAND_CODE
                           INNER JOIN T_VE_DB_PURCASH_TYPE C ON A.PURCASH_TYPE_ID =
                                                                C.PURCASH_TYPE_ID
                           WHERE A.IS_ENABLE = '1'
                             AND B.IS_ENABLE = '1'
                             AND C.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("DLR_ID", "     AND A.DLR_ID = @DLR_ID /*专营店ID*/");
            sqlParser.Sql("PURCASH_TYPE_ID", "     AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID /*采购单类型ID*/");
            sqlParser.Sql("PURCASH_TYPE_NAME", "     AND C.PURCASH_TYPE_NAME = @PURCASH_TYPE_NAME /*采购单类型*/");
            sqlParser.Sql("CAR_BRAND_CODE", "     AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            //资金类型区分   1：账面资金2：非账面资金
            sqlParser.Sql("ACCOUNT_MARK", "       AND C.ACCOUNT_MARK = @ACCOUNT_MARK");
            // Results are grouped by brand, then type, then dealer, so rows for the same brand and
            // type come out next to each other.
            sqlParser.Sql(@"   ORDER BY A.CAR_BRAND_CODE, PURCASH_TYPE_ID, A.DLR_ID
                        ");
            return sqlParser.Query(dicParam, tran);
        }
        /// <summary>
        /// SQL 文文件的路径
        /// </summary>
        private readonly string SQLPATH = @"CYVATRA/整车管理/基础数据/资金类型维护/";
    }

}
