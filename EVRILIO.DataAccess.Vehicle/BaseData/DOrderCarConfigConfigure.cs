/*
 * Reads and writes order-production vehicle settings in T_VE_DB_ORDER_CAR_CONFIG, one row per
 * configuration, body colour, interior colour and brand, and keeps history rows in
 * T_VE_DB_ORDER_CAR_CONFIG_LOG. QueryOrderCarConfig lists each enabled catalogue combination with
 * its saved setting or defaults. It then turns the stored order-type ids into names using the
 * enabled order-type table. SaveOrderCarConfig refuses to run while batch assignment is running
 * for the brand, then either rewrites every matching row of a brand (FALG = ALL) or changes one
 * row, and each path writes the log table before touching the main table. List filters are written
 * into the SQL text through ToInList and QuoteLiteral, which double embedded single quotes, while
 * single values are bound as @ parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 订单车型设置
    /// </summary>
    public class DOrderCarConfigConfigure
    {
        /// <summary>
        /// SQL文路径
        /// </summary>
        private readonly string SQLPATH = "CYVATRA/整车管理/基础数据/订单生产车型设置/";

        /// <summary>
        /// 订单车型设置查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QueryOrderCarConfig(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Both queries in this method run on the caller's transaction. dicParameter supplies
            // the bound values and the optional list filters, and each filter is skipped when its
            // key is missing or empty.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
             

            // The SQL has three nested levels. The innermost level left-joins the catalogue view
            // to the saved settings, T keeps enabled rows and applies the brand, id-list and flag
            // filters, and the outer level S applies the order-type filter.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Reading DLR_ID before assigning it makes that key required: under the IDictionary
            // contract, a missing key throws KeyNotFoundException here.
            dicParameter["DLR_ID"] = dicParameter["DLR_ID"];
            // Combinations with supply status SP or TP and enabled colours appear even without a
            // saved setting; their setting columns are null, IS_ORDER_CAR_CONFIG defaults to 0 and
            // IS_ENABLE to 1. Because B.IS_ENABLE sits in the ON clause, a disabled setting
            // behaves like no setting instead of removing the row.
            sqlParser.Sql(
                  @"  SELECT * FROM (   SELECT 
             T.ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,T.SMALL_CAR_TYPE_CODE    /* 车型 */
            ,T.CAR_CONFIG_ID          /*车型配置ID*/
            ,T.CAR_CONFIG_CODE        /*车型配置编码（18位码）*/
            ,T.CAR_COLOR_ID           /*车身颜色ID*/
            ,T.CAR_COLOR_NAME         /*颜色名称*/
            ,T.CAR_INCOLOR_ID         /*内饰颜色ID*/
            ,T.CAR_INCOLOR_NAME       /*内饰色名称*/
            ,T.BASE_SERIES_CODE       /*基准车系编码*/
            ,T.BASE_SERIES_CNCODE       /*基准车系名称*/
            ,T.CAR_SERIES_CODE        /*车系编码*/
            ,T.CAR_SERIES_CNCODE        /*车系名称*/
            ,T.IS_ORDER_CAR_CONFIG    /*是否订单生产车型*/
            ,T.ORDER_TYPES            /*采购单类型ID列表如 ,'id1','id2',*/
            ,'' AS ORDER_TYPES_NAME   /*采购单类型名称列表如 ,'name1','name2',*/
            ,T.IS_ENABLE              /*数据是否启用*/
            ,T.CREATED_DATE           /*创建时间*/
            ,T.CREATOR                /*创建人*/
            ,T.LAST_UPDATED_DATE      /*最后更新时间*/
            ,T.MODIFIER               /*最后更新人员*/
            ,T.SDP_USER_ID            /*SDP用户ID*/
            ,T.SDP_ORG_ID             /*SDP组织ID*/
            ,T.UPDATE_CONTROL_ID      /*并发控制字段*/
            ,T.CAR_BRAND_CODE         /*品牌编码*/ 
            ,T.CAR_BRAND_CN        /*品牌名称*/
          FROM (
            SELECT  
            B.ORDER_CAR_CONFIG_ID                                   /*订单生产车型设置ID*/
            ,A.SMALL_CAR_TYPE_CODE                                   /*车型*/
            ,A.CAR_CONFIG_ID                                        /*车型配置ID*/
            ,A.CAR_CONFIG_CODE                                      /*车型配置编码（18位码）*/
            ,A.CAR_COLOR_ID                                         /*车身颜色ID*/
            ,A.CAR_INCOLOR_ID                                       /*内饰颜色ID*/
            ,B.ORDER_TYPES                                          /*采购单类型ID列表如 ,'id1','id2',*/
            ,nvl(B.IS_ORDER_CAR_CONFIG ,0) AS IS_ORDER_CAR_CONFIG   /*是否订单生产车型*/
            ,nvl(B.IS_ENABLE ,1) AS IS_ENABLE                       /*数据是否启用*/
            ,B.CREATED_DATE                                         /*创建时间*/
            ,B.CREATOR                                              /*创建人*/
            ,B.LAST_UPDATED_DATE                                    /*最后更新时间*/
            ,B.MODIFIER                                             /*最后更新人员*/
            ,B.SDP_USER_ID                                          /*SDP用户ID*/
            ,B.SDP_ORG_ID                                           /*SDP组织ID*/
            ,B.UPDATE_CONTROL_ID                                    /*并发控制字段*/
            ,A.CAR_BRAND_CODE                                       /*品牌编码*/ 
            ,A.CAR_BRAND_CN                                        /*品牌名称*/
            ,A.CAR_COLOR_NAME                                       /*颜色名称*/
            ,A.CAR_INCOLOR_NAME                                     /*内饰色名称*/
            ,A.BASE_SERIES_CODE                                     /*基准车系编码*/
            ,A.BASE_SERIES_CNCODE                                     /*基准车系名称*/
            ,A.CAR_SERIES_CODE                                      /*车系编码*/
            ,A.CAR_SERIES_CNCODE                                      /*车系名称*/
              FROM V_VE_BASE_CARTYPECONFIGCOLOR A  
                  LEFT JOIN T_VE_DB_ORDER_CAR_CONFIG B ON A.CAR_CONFIG_ID =
                                                          B.CAR_CONFIG_ID
                                                      AND A.CAR_COLOR_ID =
                                                          B.CAR_COLOR_ID
                                                      AND A.CAR_INCOLOR_ID =
                                                          B.CAR_INCOLOR_ID
                                                      AND A.CAR_BRAND_CODE =
                                                          B.CAR_BRAND_CODE
                                                      AND  A.IS_ENABLE=1
                                                      AND B.IS_ENABLE = '1'
            WHERE 1 = 1 
             AND A.SUPPLY_STATUS IN ('SP', 'TP')
             AND A.IS_ENABLE='1'
             AND A.INCOLOR_IS_ENABLE='1'
             AND A.COLOR_IS_ENABLE='1'
             AND A.CAR_COLOR_ID IS NOT NULL
                   AND A.CAR_INCOLOR_ID IS NOT NULL
                   AND A.IS_ENABLE=1
                   AND A.INCOLOR_IS_ENABLE=1
                   AND A.COLOR_IS_ENABLE=1");
            // Closes the middle level as T and keeps rows whose effective IS_ENABLE is 1, which
            // includes combinations with no saved setting.
            sqlParser.Sql(@") T   WHERE IS_ENABLE = '1'   ");
            // Brand filter, bound as @CAR_BRAND_CODE from dicParameter.
            sqlParser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // CAR_BRAND_CODE_LIST, like the other *_LIST keys, is a comma-separated list that
            // ToInList turns into quoted IN constants, e.g. "'B1', B2" becomes 'B1','B2'.
            if (dicParameter.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE_LIST"]))
            {
                sqlParser.Sql(" AND T.CAR_BRAND_CODE IN (" + ToInList(dicParameter["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParameter.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID_LIST"]))
            {
                sqlParser.Sql(" AND T.CAR_CONFIG_ID IN (" + ToInList(dicParameter["CAR_CONFIG_ID_LIST"]) + " ) ");
            }
            // Added only when the key has a value, and bound as a single @IS_ORDER_CAR_CONFIG
            // inside IN, so it matches one value such as '1' or '0'.
            if (dicParameter.ContainsKey("IS_ORDER_CAR_CONFIG") && !string.IsNullOrEmpty(dicParameter["IS_ORDER_CAR_CONFIG"]))
            {
                sqlParser.Sql("IS_ORDER_CAR_CONFIG", " AND IS_ORDER_CAR_CONFIG IN (@IS_ORDER_CAR_CONFIG)");
            }
            if (dicParameter.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_COLOR_ID_LIST"]))
            {
                sqlParser.Sql(" AND T.CAR_COLOR_ID IN (" + ToInList(dicParameter["CAR_COLOR_ID_LIST"]) + " ) ");
            }
            if (dicParameter.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_INCOLOR_ID_LIST"]))
            {
                sqlParser.Sql(" AND T.CAR_INCOLOR_ID  IN (" + ToInList(dicParameter["CAR_INCOLOR_ID_LIST"]) + " ) ");
            }
            // Closes the outer level as S; the order-type clauses below are the only predicates
            // that follow 1 = 1.
            sqlParser.Sql(" ) S WHERE 1 = 1 ");  
             // ORDER_TYPES_ID_CONDITION is a comma-separated id list; a row matches when its
             // ORDER_TYPES text contains any of those ids wrapped in commas.
             if (dicParameter.ContainsKey("ORDER_TYPES_ID_CONDITION") && !string.IsNullOrEmpty(dicParameter["ORDER_TYPES_ID_CONDITION"]))
            {
                string[] arrOrderType = dicParameter["ORDER_TYPES_ID_CONDITION"] .ToString().Split(',');
                bool first = true;
                string strORDER_TYPES = "";
                foreach (string orderTypeId in arrOrderType)
                {
                    // Wrapping each id in commas makes instr match whole list entries: ',A1,' is
                    // found in ',A1,B2,' but not in ',A12,'.
                    string s = QuoteLiteral("," + orderTypeId + ",");
                    if (first)
                    {
                        // Only 1 = 1 comes before this, so the chain still means "any listed id
                        // matches" even without parentheses. For input 'A,B' the text is AND
                        // instr(S.ORDER_TYPES, ',A,') > 0 OR instr(S.ORDER_TYPES, ',B,') > 0.
                        strORDER_TYPES += " AND instr(S.ORDER_TYPES, " + s + " ) > 0 ";
                        first = false;
                    }
                    else
                    {
                        strORDER_TYPES += " OR instr(S.ORDER_TYPES, " + s + " ) > 0 ";
                    }
                }
                sqlParser.Sql(strORDER_TYPES);
            }
            // Sorts the outer result by brand, base series name and series code.
            sqlParser.Sql("  ORDER BY CAR_BRAND_CODE ,BASE_SERIES_CNCODE,CAR_SERIES_CODE ");
            // Runs the assembled statement on the caller's transaction.
            DataTable dt = sqlParser.Query(dicParameter, tran);

            // A second query loads each enabled order type as an id and name pair for translating
            // ORDER_TYPES. It binds no values, although dicParameter is passed to it.
            SqlQueryParser sqlParserOrderType = new SqlQueryParser();
            sqlParserOrderType.Sql(@"
          SELECT ORDER_TYPE_ID,ORDER_TYPE_NAME
          FROM T_VE_DB_ORDER_TYPE
          WHERE IS_ENABLE='1'
          ");

            DataTable dtOrderType = sqlParserOrderType.Query(dicParameter, tran);

            // Fills ORDER_TYPES_NAME in place on dt and returns that same table.
            return ReplaceOrderTypeIdToOrderTypeName2(dt, dtOrderType);
        }

        /// <summary>
        /// 生成SQL字符串常量
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            // Wraps a value as an SQL string constant, doubling embedded single quotes and
            // treating null as empty: O'Neil becomes 'O''Neil'.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// 将 'id1','id2' 形式的列表生成IN条件中的常量列表
        /// </summary>
        private static string ToInList(string list)
        {
            // Each comma-separated item is trimmed, stripped of one enclosing pair of single
            // quotes if present, then re-quoted by QuoteLiteral. Quoted and bare input therefore
            // give the same result: "'a', b" becomes 'a','b'.
            List<string> items = new List<string>();
            foreach (string part in list.Split(','))
            {
                string item = part.Trim();
                // The length check stops a lone quote character from counting as an enclosing
                // pair; that character is kept and doubled instead.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items.Add(QuoteLiteral(item));
            }
            // Items are joined with commas and no spaces, ready to sit inside IN ( ).
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// Builds ORDER_TYPES_NAME by splitting ORDER_TYPES on commas and matching each piece
        /// exactly against ORDER_TYPE_ID. For ',X,Y,' with X mapped to Retail and Y to Fleet, the
        /// name becomes ',Retail,Fleet' and then 'Retail,Fleet' after trimming. Names follow the
        /// order of ids in ORDER_TYPES, and pieces with no enabled type are left out.
        /// </summary>
        private DataTable ReplaceOrderTypeIdToOrderTypeName2(DataTable dt, DataTable dtOrderType)
        {
            // Nothing changes when either table is null or empty, so ORDER_TYPES_NAME keeps the
            // value the query put there.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                if (dtOrderType != null && dtOrderType.Rows != null && dtOrderType.Rows.Count > 0)
                {
                    IDictionary<String, String> dicOrderType = new Dictionary<String, String>();
                    foreach (DataRow dr in dtOrderType.Rows)
                    {
                        // Dictionary.Add throws ArgumentException if two enabled order types share
                        // an id.
                        dicOrderType.Add(string.Format("{0}", dr["ORDER_TYPE_ID"]), string.Format("{0}", dr["ORDER_TYPE_NAME"]));
                    }

                    foreach (DataRow dr in dt.Rows)
                    {
                        // Despite its name, this variable holds the id list, not names. A DBNull
                        // value gives an empty string and so no matches.
                        String ORDER_TYPES_NAME = dr["ORDER_TYPES"].ToString();
                        String[] splitTemp=ORDER_TYPES_NAME.Split(',');
                        foreach (string id in splitTemp)
                        {
                            // Every key is scanned for each piece; with unique keys, at most one
                            // matches.
                            foreach (string orderKey in dicOrderType.Keys)
                            {
                                 if (id == orderKey)
                                 {
                                     // Each name is appended with a leading comma onto the value
                                     // from the query's '' column; the trim below removes the
                                     // extra commas.
                                     dr["ORDER_TYPES_NAME"] = dr["ORDER_TYPES_NAME"]  + ","+ dicOrderType[orderKey];
                                     
                                 }
                            
                            }
                        }

                        // TrimStart and TrimEnd remove all leading and trailing commas, including
                        // any left from an empty or unmatched list.
                        dr["ORDER_TYPES_NAME"] = dr["ORDER_TYPES_NAME"].ToString().TrimStart(',').TrimEnd(',');

                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// 替换结果中的采购类型id为采购类型名称
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dtOrderType"></param>
        /// <returns></returns>
        private DataTable ReplaceOrderTypeIdToOrderTypeName(DataTable dt, DataTable dtOrderType)
        {
            // Uses the same input checks as the method above, but works by text replacement and
            // keeps the surrounding commas in the result.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                if (dtOrderType != null && dtOrderType.Rows != null && dtOrderType.Rows.Count > 0)
                {
                    IDictionary<String, String> dicOrderType = new Dictionary<String, String>();
                    foreach (DataRow dr in dtOrderType.Rows)
                    {
                        // Keys and values are both wrapped in commas, so Replace swaps whole
                        // entries only: ',X,' is found in ',X,Y,' but not inside ',XY,'.
                        dicOrderType.Add(string.Format(",{0},", dr["ORDER_TYPE_ID"]), string.Format(",{0},", dr["ORDER_TYPE_NAME"]));
                    }

                    foreach (DataRow dr in dt.Rows)
                    {
                        String ORDER_TYPES = dr["ORDER_TYPES"].ToString();
                        foreach (string key in dicOrderType.Keys)
                        {
                            // Replacements run one key at a time: ',X,Y,' becomes ',Retail,Y,' and
                            // then ',Retail,Fleet,'.
                            ORDER_TYPES = ORDER_TYPES.Replace(key, dicOrderType[key]);
                        }
                        // Unlike the method above, ids with no matching enabled type stay in the
                        // text as ids.
                        dr["ORDER_TYPES_NAME"] = ORDER_TYPES;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// 保存订单车型设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void SaveOrderCarConfig(DbTransaction tran, IDictionary<String, String> dicParameter)
        {
            // A second instance is created only to call the check methods, which read no instance
            // state.
            DOrderCarConfigConfigure dOrderCarConfigCnfigure = new DOrderCarConfigConfigure();
            // The batch check needs CAR_BRAND_CODE and the StaticConstant.UNIQUE_FLAG key, so
            // every save requires both.
            if (dOrderCarConfigCnfigure.CheckIsBatchAssignRunning(dicParameter))
            {
                throw new DataAccessException("批次分配中，不可以进行设置！");
            }
            //删除，插入
            if (dicParameter.ContainsKey("FALG") && dicParameter["FALG"] == "ALL")
            {
                #region 全选的场合
                // Tags this batch: the log copy taken below is stamped with this GUID, and the
                // reinsert joins back to exactly those log rows.
                string UPDATE_CONTROL_ID = System.Guid.NewGuid().ToString();
                // Step 1 copies each current enabled row of the brand that passes the filters into
                // the log, keeping its old values and stamping the batch GUID. The GUID is written
                // into the text because it is generated here, not passed in by the caller.
                string delInsertSql =
                 @"INSERT INTO T_VE_DB_ORDER_CAR_CONFIG_LOG
          (
           ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,CAR_CONFIG_ID        /*车型配置ID*/
            ,CAR_CONFIG_CODE      /*车型配置编码（18位码）*/
            ,CAR_COLOR_ID         /*车身颜色ID*/
            ,CAR_INCOLOR_ID       /*内饰颜色ID*/
            ,IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,IS_ENABLE            /*是否可用*/
            ,CREATOR              /*创建人*/
            ,MODIFIER             /*最后更新人员*/
            ,CAR_BRAND_CODE       /*品牌编码*/  
            ,UPDATE_CONTROL_ID
          )                       
               SELECT 
             T.ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,T.CAR_CONFIG_ID        /*车型配置ID*/
            ,T.CAR_CONFIG_CODE      /*车型配置编码（18位码）*/
            ,T.CAR_COLOR_ID         /*车身颜色ID*/
            ,T.CAR_INCOLOR_ID       /*内饰颜色ID*/
            ,T.IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,T.ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,T.IS_ENABLE            /*是否可用*/
            ,T.CREATOR              /*创建人*/
            ,T.MODIFIER             /*最后更新人员*/
            ,T.CAR_BRAND_CODE       /*品牌编码*/  
            ,'" + UPDATE_CONTROL_ID + @"' UPDATE_CONTROL_ID
               FROM T_VE_DB_ORDER_CAR_CONFIG T
            WHERE 1 = 1   
             AND T.CAR_COLOR_ID IS NOT NULL
                   AND T.CAR_INCOLOR_ID IS NOT NULL
                   AND T.IS_ENABLE=1
                  and T.CAR_BRAND_CODE =@CAR_BRAND_CODE";

                // The log copy, the delete and the reinsert append the same filters so that all
                // three statements touch the same combinations; they must be kept in step.
                if (dicParameter.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID_LIST"]))
                {
                    delInsertSql += "  AND T.CAR_CONFIG_ID IN (" + ToInList(dicParameter["CAR_CONFIG_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("IS_ORDER_CAR_CONFIG") && !string.IsNullOrEmpty(dicParameter["IS_ORDER_CAR_CONFIG"]))
                {
                    // Unlike the query, this path quotes the flag value into the text instead of
                    // binding it.
                    delInsertSql += "  AND t.IS_ORDER_CAR_CONFIG IN (" + QuoteLiteral(dicParameter["IS_ORDER_CAR_CONFIG"].ToString()) + ")";
                }
                if (dicParameter.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_COLOR_ID_LIST"]))
                {
                    delInsertSql += " AND T.CAR_COLOR_ID IN (" + ToInList(dicParameter["CAR_COLOR_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_INCOLOR_ID_LIST"]))
                {
                    delInsertSql += " AND T.CAR_INCOLOR_ID  IN (" + ToInList(dicParameter["CAR_INCOLOR_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("ORDER_TYPES_ID_CONDITION") && !string.IsNullOrEmpty(dicParameter["ORDER_TYPES_ID_CONDITION"]))
                {
                    string[] arrOrderType = dicParameter["ORDER_TYPES_ID_CONDITION"].ToString().Split(',');
                    bool first = true;
                    foreach (string orderTypeId in arrOrderType)
                    {
                        String s = QuoteLiteral("," + orderTypeId + ",");
                        if (first)
                        {
                            // This OR chain is wrapped in parentheses because it follows the brand
                            // and other AND conditions. 'A,B' gives AND ( instr(T.ORDER_TYPES,
                            // ',A,') > 0 OR instr(T.ORDER_TYPES, ',B,') > 0 ).
                            delInsertSql += " AND ( instr(T.ORDER_TYPES, " + s + " ) > 0 ";
                            first = false;
                        }
                        else
                        {
                            delInsertSql += " OR instr(T.ORDER_TYPES, " + s + " ) > 0 ";
                        }
                    }
                    delInsertSql += " ) ";
                }
                // Only CAR_BRAND_CODE is bound; every other value is already literal text.
                SqlQueryParser.Update(delInsertSql, dicParameter, tran, "CAR_BRAND_CODE");




                // Step 2 deletes the rows just logged. It must run after the log copy, because the
                // reinsert reads each row's old IS_ENABLE from the log.
                string delSql =
                  @"delete T_VE_DB_ORDER_CAR_CONFIG T";

                delSql +=
                   @" 
                 WHERE 1 = 1
                   AND T.CAR_COLOR_ID IS NOT NULL
                   AND T.CAR_INCOLOR_ID IS NOT NULL
                   AND T.IS_ENABLE = 1
                    and T.CAR_BRAND_CODE =@CAR_BRAND_CODE";
                if (dicParameter.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID_LIST"]))
                {
                    delSql += "  AND T.CAR_CONFIG_ID IN (" + ToInList(dicParameter["CAR_CONFIG_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("IS_ORDER_CAR_CONFIG") && !string.IsNullOrEmpty(dicParameter["IS_ORDER_CAR_CONFIG"]))
                {
                    delSql += "  AND T.IS_ORDER_CAR_CONFIG IN (" + QuoteLiteral(dicParameter["IS_ORDER_CAR_CONFIG"].ToString()) + ")";
                }
                if (dicParameter.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_COLOR_ID_LIST"]))
                {
                    delSql += " AND T.CAR_COLOR_ID IN (" + ToInList(dicParameter["CAR_COLOR_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_INCOLOR_ID_LIST"]))
                {
                    delSql += " AND T.CAR_INCOLOR_ID  IN (" + ToInList(dicParameter["CAR_INCOLOR_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("ORDER_TYPES_ID_CONDITION") && !string.IsNullOrEmpty(dicParameter["ORDER_TYPES_ID_CONDITION"]))
                {
                    string[] arrOrderType = dicParameter["ORDER_TYPES_ID_CONDITION"].ToString().Split(',');
                    bool first = true;
                    foreach (string orderTypeId in arrOrderType)
                    {
                        String s = QuoteLiteral("," + orderTypeId + ",");
                        if (first)
                        {
                            delSql += " AND ( instr(T.ORDER_TYPES, " + s + " ) > 0 ";
                            first = false;
                        }
                        else
                        {
                            delSql += " OR instr(T.ORDER_TYPES, " + s + " ) > 0 ";
                        }
                    }
                    delSql += " ) ";
                }
                SqlQueryParser.Update(delSql, dicParameter, tran, "CAR_BRAND_CODE");



                // Step 3 rebuilds rows from the catalogue view for the brand. Each row gets the
                // new flag, the new order types, USER_ID as creator and modifier, a fresh SYS_GUID
                // id, and IS_ENABLE from its log copy, or 1 when there is no log copy.
                // CREATED_DATE, LAST_UPDATED_DATE and UPDATE_CONTROL_ID are not listed, so they
                // take the table's column defaults.
                string insertSql =
                    @"INSERT INTO T_VE_DB_ORDER_CAR_CONFIG
          (
           ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,CAR_CONFIG_ID        /*车型配置ID*/
            ,CAR_CONFIG_CODE      /*车型配置编码（18位码）*/
            ,CAR_COLOR_ID         /*车身颜色ID*/
            ,CAR_INCOLOR_ID       /*内饰颜色ID*/
            ,IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,IS_ENABLE            /*是否可用*/
            ,CREATOR              /*创建人*/
            ,MODIFIER             /*最后更新人员*/
            ,CAR_BRAND_CODE       /*品牌编码*/  
          )      
           SELECT
           SYS_GUID() ORDER_CAR_CONFIG_ID /*订单生产车型设置ID*/,
           A.CAR_CONFIG_ID /*车型配置ID*/,
           A.CAR_CONFIG_CODE /*车型配置编码（18位码）*/,
           A.CAR_COLOR_ID /*车身颜色ID*/,
           A.CAR_INCOLOR_ID /*内饰颜色ID*/,
         @new_IS_ORDER_CAR_CONFIG IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            , @new_ORDER_TYPES  ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/,
           nvl(B.IS_ENABLE, 1) AS IS_ENABLE /*数据是否启用*/,
             @USER_ID CREATOR              /*创建人*/
            ,@USER_ID  MODIFIER             /*最后更新人员*/,
           A.CAR_BRAND_CODE /*品牌名称*/
            FROM V_VE_BASE_CARTYPECONFIGCOLOR A
            LEFT JOIN T_VE_DB_ORDER_CAR_CONFIG_LOG B ON A.CAR_CONFIG_ID =
                                                        B.CAR_CONFIG_ID
                                                    AND A.CAR_COLOR_ID =
                                                        B.CAR_COLOR_ID
                                                    AND A.CAR_INCOLOR_ID =
                                                        B.CAR_INCOLOR_ID
                                                    AND A.CAR_BRAND_CODE =
                                                        B.CAR_BRAND_CODE
                                                    AND B.IS_ENABLE = '1' ";


                // The GUID condition goes into the ON clause, not WHERE, so it limits which log
                // rows join while keeping view rows that have no logged copy.
                insertSql += " and B.UPDATE_CONTROL_ID='" + UPDATE_CONTROL_ID+@"'
           WHERE 1 = 1
             AND A.CAR_COLOR_ID IS NOT NULL
             AND A.CAR_INCOLOR_ID IS NOT NULL
             AND A.IS_ENABLE = 1
             AND A.INCOLOR_IS_ENABLE = 1
             AND A.COLOR_IS_ENABLE = 1
            and A.CAR_BRAND_CODE =@CAR_BRAND_CODE  ";

                // The flag and order-type filters test the log row B in WHERE. When either is
                // given, only combinations that had a logged row are reinserted; without them,
                // every matching view combination for the brand is inserted, including ones that
                // had no row before.
                if (dicParameter.ContainsKey("IS_ORDER_CAR_CONFIG") && !string.IsNullOrEmpty(dicParameter["IS_ORDER_CAR_CONFIG"]))
                {
                    insertSql += "  AND B.IS_ORDER_CAR_CONFIG  IN (" + QuoteLiteral(dicParameter["IS_ORDER_CAR_CONFIG"].ToString()) + ")";
                }

                // The configuration, body colour and interior colour filters apply to the view row
                // A.
                if (dicParameter.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID_LIST"].ToString()))
                {
                    insertSql += "  AND A.CAR_CONFIG_ID IN (" + ToInList(dicParameter["CAR_CONFIG_ID_LIST"]) + " ) ";
                }

                if (dicParameter.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_COLOR_ID_LIST"]))
                {
                    insertSql += " AND A.CAR_COLOR_ID IN (" + ToInList(dicParameter["CAR_COLOR_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_INCOLOR_ID_LIST"]))
                {
                    insertSql += " AND A.CAR_INCOLOR_ID  IN (" + ToInList(dicParameter["CAR_INCOLOR_ID_LIST"]) + " ) ";
                }
                if (dicParameter.ContainsKey("ORDER_TYPES_ID_CONDITION") && !string.IsNullOrEmpty(dicParameter["ORDER_TYPES_ID_CONDITION"]))
                {
                    string[] arrOrderType = dicParameter["ORDER_TYPES_ID_CONDITION"].ToString().Split(',');
                    bool first = true;
                    foreach (string orderTypeId in arrOrderType)
                    {
                        String s = QuoteLiteral("," + orderTypeId + ",");
                        if (first)
                        {
                            insertSql += " AND ( instr(B.ORDER_TYPES, " + s + " ) > 0 ";
                            first = false;
                        }
                        else
                        {
                            insertSql += " OR instr(B.ORDER_TYPES, " + s + " ) > 0 ";
                        }
                    }
                    insertSql += " ) ";
                }

                // Binds the brand, the new flag, the new order types and USER_ID; all four keys
                // are expected in dicParameter.
                SqlQueryParser.Update(insertSql, dicParameter, tran, "CAR_BRAND_CODE", "new_IS_ORDER_CAR_CONFIG", "new_ORDER_TYPES", "USER_ID");

                #endregion
            }
            else
            {
            // Single-row path: a row counts as existing only when its id, brand and
            // UPDATE_CONTROL_ID token all still match a stored row.
            if (!dOrderCarConfigCnfigure.CheckOrderCarConfig(dicParameter))
            {
                // Both single-row branches first write a log entry with the incoming values and
                // IS_ENABLE '1'.
                string insertLogSql =
              @"INSERT INTO T_VE_DB_ORDER_CAR_CONFIG_LOG
          (
           ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,CAR_CONFIG_ID        /*车型配置ID*/
            ,CAR_CONFIG_CODE      /*车型配置编码（18位码）*/
            ,CAR_COLOR_ID         /*车身颜色ID*/
            ,CAR_INCOLOR_ID       /*内饰颜色ID*/
            ,IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,IS_ENABLE            /*是否可用*/
            ,CREATOR              /*创建人*/
            ,MODIFIER             /*最后更新人员*/
            ,CAR_BRAND_CODE       /*品牌编码*/  
          )                       
               VALUES
          (
            SYS_GUID()                /*订单生产车型设置ID*/
            ,@CAR_CONFIG_ID        /*车型配置ID*/
            ,@CAR_CONFIG_CODE     /*车型配置编码（18位码）*/
            ,@CAR_COLOR_ID         /*车身颜色ID*/
            ,@CAR_INCOLOR_ID      /*内饰颜色ID*/
            ,@IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,@ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,'1'                      /*是否可用*/
            ,@USER_ID            /*创建人*/
            ,@USER_ID             /*最后更新人员*/
            ,@CAR_BRAND_CODE       /*品牌编码*/           
          )";
                // Each listed key is bound from dicParameter and is expected there.
                SqlQueryParser.Update(insertLogSql, dicParameter, tran, "CAR_CONFIG_ID","CAR_CONFIG_CODE", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "IS_ORDER_CAR_CONFIG", "ORDER_TYPES", "USER_ID", "CAR_BRAND_CODE");
                StringBuilder insertSqlStr = new StringBuilder();
                // Creates a new row with a database-generated id and concurrency token and SYSDATE
                // timestamps.
                insertSqlStr.Append(
                    @"    INSERT INTO T_VE_DB_ORDER_CAR_CONFIG
          (
           ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,CAR_CONFIG_ID        /*车型配置ID*/
            ,CAR_CONFIG_CODE      /*车型配置编码（18位码）*/
            ,CAR_COLOR_ID         /*车身颜色ID*/
            ,CAR_INCOLOR_ID       /*内饰颜色ID*/
            ,IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,IS_ENABLE            /*是否可用*/
            ,CREATED_DATE         /*创建时间*/
            ,CREATOR              /*创建人*/
            ,LAST_UPDATED_DATE    /*最后更新时间*/
            ,MODIFIER             /*最后更新人员*/
            ,UPDATE_CONTROL_ID    /*并发控制字段*/
            ,CAR_BRAND_CODE       /*品牌编码*/  
          )
          VALUES
          (
            SYS_GUID()                /*订单生产车型设置ID*/
            ,@CAR_CONFIG_ID        /*车型配置ID*/
            ,@CAR_CONFIG_CODE     /*车型配置编码（18位码）*/
            ,@CAR_COLOR_ID         /*车身颜色ID*/
            ,@CAR_INCOLOR_ID      /*内饰颜色ID*/
            ,@IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,@ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,'1'                      /*是否可用*/
            ,SYSDATE                  /*创建时间*/
            ,@USER_ID            /*创建人*/
            ,SYSDATE                  /*最后更新时间*/
            ,@USER_ID             /*最后更新人员*/
            ,SYS_GUID()               /*并发控制字段*/
            ,@CAR_BRAND_CODE       /*品牌编码*/           
          )");

                string[] arrKey = new string[] { "CAR_CONFIG_ID","CAR_CONFIG_CODE", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "IS_ORDER_CAR_CONFIG", "ORDER_TYPES", "USER_ID", "CAR_BRAND_CODE" };
                int rowsAfect = SqlQueryParser.Update(insertSqlStr.ToString(), dicParameter, tran, arrKey);
                // An insert that affects no row is reported as a concurrency failure.
                if (rowsAfect == 0)
                {
                    throw new ConcurrencyException("新增订单生产车型设置失败！");
                }
            }
            else
            {
                string insertLogSql =
              @"INSERT INTO T_VE_DB_ORDER_CAR_CONFIG_LOG
          (
           ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,CAR_CONFIG_ID        /*车型配置ID*/
            ,CAR_CONFIG_CODE      /*车型配置编码（18位码）*/
            ,CAR_COLOR_ID         /*车身颜色ID*/
            ,CAR_INCOLOR_ID       /*内饰颜色ID*/
            ,IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,IS_ENABLE            /*是否可用*/
            ,CREATOR              /*创建人*/
            ,MODIFIER             /*最后更新人员*/
            ,CAR_BRAND_CODE       /*品牌编码*/  
          )                       
               VALUES
          (
            SYS_GUID()                /*订单生产车型设置ID*/
            ,@CAR_CONFIG_ID        /*车型配置ID*/
            ,@CAR_CONFIG_CODE     /*车型配置编码（18位码）*/
            ,@CAR_COLOR_ID         /*车身颜色ID*/
            ,@CAR_INCOLOR_ID      /*内饰颜色ID*/
            ,@IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,@ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,'1'                      /*是否可用*/
            ,@USER_ID            /*创建人*/
            ,@USER_ID             /*最后更新人员*/
            ,@CAR_BRAND_CODE       /*品牌编码*/           
          )";
                SqlQueryParser.Update(insertLogSql, dicParameter, tran, "CAR_CONFIG_ID", "CAR_CONFIG_CODE", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "IS_ORDER_CAR_CONFIG", "ORDER_TYPES", "USER_ID", "CAR_BRAND_CODE");

                // Changing an existing row is done as a delete and an insert, so the saved row
                // gets a new ORDER_CAR_CONFIG_ID, UPDATE_CONTROL_ID and CREATED_DATE.
                StringBuilder delSqlStr = new StringBuilder();

                // The delete matches only while UPDATE_CONTROL_ID still equals the caller's token.
                delSqlStr.Append(@"    DELETE FROM T_VE_DB_ORDER_CAR_CONFIG A 
           WHERE 
            ORDER_CAR_CONFIG_ID   =@ORDER_CAR_CONFIG_ID  /*订单生产车型设置ID*/  
            AND UPDATE_CONTROL_ID =@UPDATE_CONTROL_ID    /*并发控制字段*/
            AND CAR_BRAND_CODE    =@CAR_BRAND_CODE ");

                string[] arrKey = new string[] { "ORDER_CAR_CONFIG_ID", "UPDATE_CONTROL_ID", "CAR_BRAND_CODE" };

                int rowsAfect = SqlQueryParser.Update(delSqlStr.ToString(), dicParameter, tran, arrKey);
                // Zero rows means the row changed or disappeared after the check above, so a
                // ConcurrencyException is thrown before the reinsert.
                if (rowsAfect == 0)
                {
                    throw new ConcurrencyException("新增订单生产车型设置失败！");
                }


                // Reinserts the row with the incoming values, using the same statement and keys as
                // the new-row path.
                StringBuilder insertSqlStr = new StringBuilder();
                insertSqlStr.Append(
                    @"    INSERT INTO T_VE_DB_ORDER_CAR_CONFIG
          (
           ORDER_CAR_CONFIG_ID    /*订单生产车型设置ID*/
            ,CAR_CONFIG_ID        /*车型配置ID*/
            ,CAR_CONFIG_CODE      /*车型配置编码（18位码）*/
            ,CAR_COLOR_ID         /*车身颜色ID*/
            ,CAR_INCOLOR_ID       /*内饰颜色ID*/
            ,IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,IS_ENABLE            /*是否可用*/
            ,CREATED_DATE         /*创建时间*/
            ,CREATOR              /*创建人*/
            ,LAST_UPDATED_DATE    /*最后更新时间*/
            ,MODIFIER             /*最后更新人员*/
            ,UPDATE_CONTROL_ID    /*并发控制字段*/
            ,CAR_BRAND_CODE       /*品牌编码*/  
          )
          VALUES
          (
            SYS_GUID()                /*订单生产车型设置ID*/
            ,@CAR_CONFIG_ID        /*车型配置ID*/
            ,@CAR_CONFIG_CODE     /*车型配置编码（18位码）*/
            ,@CAR_COLOR_ID         /*车身颜色ID*/
            ,@CAR_INCOLOR_ID      /*内饰颜色ID*/
            ,@IS_ORDER_CAR_CONFIG  /*是否订单生产车型*/
            ,@ORDER_TYPES          /*存在多个采购单类型，则用逗号分隔*/
            ,'1'                      /*是否可用*/
            ,SYSDATE                  /*创建时间*/
            ,@USER_ID            /*创建人*/
            ,SYSDATE                  /*最后更新时间*/
            ,@USER_ID             /*最后更新人员*/
            ,SYS_GUID()               /*并发控制字段*/
            ,@CAR_BRAND_CODE       /*品牌编码*/           
          )");

                 arrKey = new string[] { "CAR_CONFIG_ID", "CAR_CONFIG_CODE", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "IS_ORDER_CAR_CONFIG", "ORDER_TYPES", "USER_ID", "CAR_BRAND_CODE" };
                rowsAfect = SqlQueryParser.Update(insertSqlStr.ToString(), dicParameter, tran, arrKey);
                if (rowsAfect == 0)
                {
                    throw new ConcurrencyException("新增订单生产车型设置失败！");
                }




            }

        
            }

        }

        /// <summary>
        /// 订单生产车型校验
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<String, String> CheckCarConfigIsOrderCar(DbTransaction tran, IDictionary<String, String> dicParameter)
        {
            // Checks the transaction, the dictionary and the four '#'-delimited keys before
            // running the configured query; any missing or empty one throws DataAccessException.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("#CAR_CONFIG_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_CONFIG_ID#"]))
            {
                throw new DataAccessException("参数#CAR_CONFIG_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_COLOR_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_COLOR_ID#"]))
            {
                throw new DataAccessException("参数#CAR_COLOR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_INCOLOR_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_INCOLOR_ID#"]))
            {
                throw new DataAccessException("参数#CAR_INCOLOR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            }

            //先查询
            DataTable dt = QueryOrderCarConfigOnly(tran, dicParameter);
            IDictionary<string, string> rslt = new Dictionary<string, string>();
            bool messagereturnflag = true;
            string userremindermessagestr = string.Empty;
            // Any returned row counts as an order car; a null or empty result means it is not one.
            if (dt == null || dt.Rows == null || dt.Rows.Count <= 0)
            {
                messagereturnflag = false;
                userremindermessagestr = "该车型配置不是订单车型";
            }
            else
            {
                messagereturnflag = true;
                userremindermessagestr = "该车型配置是订单车型";
            }

            // Returns the flag as '1' or '0' under MessageType.消息返回标记, with a fixed reminder text
            // under MessageType.用户提醒信息.
            rslt[MessageType.消息返回标记] = messagereturnflag ? "1" : "0";
            rslt[MessageType.用户提醒信息] = userremindermessagestr;
            return rslt;
        }

        /// <summary>
        /// 单独查询订单生产车型设置
        /// </summary>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        private DataTable QueryOrderCarConfigOnly(DbTransaction tran, IDictionary<String, String> dicParameter)
        {
            // The statement name appended to SQLPATH chooses which configured SQL text DBHelper
            // runs with dicParameter on tran.
            string strSQLPath = string.Format("{0}{1}", SQLPATH, "单独查询订单生产车型设置");
            return DBHelper.QueryDataFromConfig(strSQLPath, dicParameter, tran);
        }

        /// <summary>
        /// 检测批次运行信息
        /// </summary>
        /// <returns>
        /// 返回真 标识在运行中
        /// 返回假 标识不在运行中
        /// 出现异常，抛出异常
        /// </returns>
        /// <param name="dicParameter">查询验证</param>
        public bool CheckIsBatchAssignRunning(IDictionary<String, String> dicParameter)
        {
            //检索条件只有一个CAR_BRAND_CODE
            if ((!dicParameter.ContainsKey("CAR_BRAND_CODE")) || (string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])))
            {
                // The brand key is required; a missing or empty value throws before any query
                // runs.
                throw new DataAccessException("参数不为空！");
            }
            StringBuilder sbr = new StringBuilder();
            // Counts enabled purchase-order detail rows in status '500' for the brand; any such
            // row means batch assignment is running.
            sbr.Append(@"SELECT COUNT(1)
                  FROM T_VE_BU_PUR_ORDER_D a
                 WHERE IS_ENABLE = '1'
                   AND PUR_STATUS = '500'  ");

            IDictionary<String, String> dicSqlParam = new Dictionary<String, String>();

            // After the guard above the key is always present, so this branch always runs and the
            // brand filter is always added.
            if ((dicParameter.ContainsKey("CAR_BRAND_CODE")) || (string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])))
            {
                sbr.Append("AND  A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                dicSqlParam.Add("CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE"]);
            }

            //执行语句
            DataTable dt = DBVairable.QueryDataByVairable(sbr.ToString(), dicSqlParam, dicParameter[StaticConstant.UNIQUE_FLAG].ToString());

            // COUNT must return exactly one row; any other shape, including a null table, throws
            // DataAccessException.
            if (dt != null && dt.Rows.Count == 1)
            {
                // A count of '0' means not running; any other count, such as '3', returns true.
                if (dt.Rows[0][0].ToString() == "0")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                throw new DataAccessException("批次运行检测异常！");
            }
        }

        /// <summary>
        /// 主要用于检查 订单生产车型设置
        /// </summary>
        public Boolean CheckOrderCarConfig(IDictionary<string, string> dicIn)
        {
            StringBuilder sbr = new StringBuilder();
            // Looks up a row by id, brand and concurrency token together, so a row whose token has
            // changed counts as not existing.
            sbr.Append(@" SELECT *
  FROM T_VE_DB_ORDER_CAR_CONFIG
 WHERE ORDER_CAR_CONFIG_ID = @ORDER_CAR_CONFIG_ID
   AND CAR_BRAND_CODE = @CAR_BRAND_CODE
   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ");

            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            // All three keys and UNIQUE_FLAG must be in dicIn; under the IDictionary contract, a
            // missing key throws KeyNotFoundException.
            dicSqlParam.Add("ORDER_CAR_CONFIG_ID", dicIn["ORDER_CAR_CONFIG_ID"]);
            dicSqlParam.Add("CAR_BRAND_CODE", dicIn["CAR_BRAND_CODE"]);
            dicSqlParam.Add("UPDATE_CONTROL_ID", dicIn["UPDATE_CONTROL_ID"]);
            //执行语句
            DataTable dt = DBVairable.QueryDataByVairable(sbr.ToString(), dicSqlParam, dicIn[StaticConstant.UNIQUE_FLAG].ToString());

            // Any matching row returns true.
            if (dt.Rows.Count >0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 订单生产车型查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrOrderProductInfo(DbTransaction tran, IDictionary<String, String> dicParam)
        {
            // Lists product rows with supply status SP or TP whose combination is enabled and
            // marked as an order car (IS_ORDER_CAR_CONFIG '1'), along with its order types and
            // configuration name.
            SqlQueryParser sqlparser = new SqlQueryParser();
           
            // The (+) markers are Oracle outer joins: C and TC may lack a matching row without the
            // product row being dropped. CC is an inner join on configuration, body colour and
            // interior colour.
            sqlparser.Sql(@"SELECT T.ORG_CAR_CONFIG_ID, /*车型配置网点关系ID*/
                               T.CAR_BRAND_CODE, /* 品牌*/
                               T.CAR_BRAND_CN, /* 品牌中文名称*/
                               T.CAR_CONFIG_ID, /* 车型配置ID*/
                               T.CAR_CONFIG_CODE, /*车型配置编码*/
                               T.SUPPLY_STATUS, /*供应状态*/
                               T.POWER_TYPE, /* 动力类型*/
                               T.CAR_COLOR_ID, /* 颜色ID*/
                               T.CAR_COLOR_CODE, /* 颜色编码*/
                               T.CAR_COLOR_NAME, /*颜色名称*/
                               T.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                               T.CAR_INCOLOR_ID, /*内饰色ID*/
                               T.CAR_INCOLOR_CODE, /*内饰色编码*/
                               T.CAR_INCOLOR_NAME, /*内饰色名称*/
                               T.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                               T.DLR_ID, /*专营店ID*/
                               T.NET_SALE_PRICE, /*销售价*/
                               T.IMPUTED_PRICE, /* 估算成本价*/
                               T.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
                               T.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                               C.CAR_CONFIG_CN,
                               T.BASE_SERIES_CODE, /* 基准车系编码*/
                               T.BASE_SERIES_CNCODE, /* 基准车系名称*/
                               T.CAR_SERIES_CODE, /* 车系编码*/
                               T.CAR_SERIES_CNCODE, /* 车系名称*/
                               CC.ORDER_TYPES
                          FROM V_VE_PRODUCE T, T_VE_DB_ORDER_CAR_CONFIG CC,T_MDM_CAR_TYPE_COLOR TC,V_VE_BASE_CARTYPECONFIG C
                         WHERE T.CAR_CONFIG_ID = CC.CAR_CONFIG_ID
                           AND T.CAR_COLOR_ID = CC.CAR_COLOR_ID
                           AND T.CAR_INCOLOR_ID = CC.CAR_INCOLOR_ID
                           AND CC.IS_ORDER_CAR_CONFIG = '1'
                           AND CC.IS_ENABLE = '1'
                           AND T.CAR_CONFIG_ID = C.CAR_CONFIG_ID(+)
                           AND T.SUPPLY_STATUS IN ('SP', 'TP')
                           AND CC.CAR_CONFIG_ID = TC.CAR_CONFIG_ID(+)
                           AND CC.CAR_COLOR_ID = TC.CAR_COLOR_ID(+)
                           AND CC.CAR_INCOLOR_ID = TC.CAR_INCOLOR_ID(+)
                        ");

            // Single-value filters, bound as @ parameters from dicParam.
            sqlparser.Sql("DLR_ID", "   AND T.DLR_ID = @DLR_ID /*专营店ID*/");
            sqlparser.Sql("CAR_CONFIG_ID", "   AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID /* 车型配置ID*/");
            sqlparser.Sql("CAR_COLOR_ID", "   AND T.CAR_COLOR_ID = @CAR_COLOR_ID /* 颜色ID*/");
            sqlparser.Sql("CAR_INCOLOR_ID", "   AND T.CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰色ID*/");
            sqlparser.Sql("CAR_BRAND_CODE", "   AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌*/");
            // Only whether COLOR_SUPPLY_STATUS is non-empty matters here; its value is not used.
            if (dicParam.ContainsKey("COLOR_SUPPLY_STATUS") && dicParam["COLOR_SUPPLY_STATUS"].ToString() != "")
            {

                // NVL treats a colour row missing from the outer join as 'SP', so such
                // combinations pass.
                sqlparser.Sql(@" AND NVL(TC.SUPPLY_STATUS,'SP') IN ('SP','TP')");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sqlparser.Sql(@"AND T.CAR_CONFIG_ID IN (" + ToInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                sqlparser.Sql(@"AND T.CAR_INCOLOR_ID IN (" + ToInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                sqlparser.Sql(@"AND T.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID_LIST"]) + ")");
            }
            // DLR_ID_LIST narrows the result to several dealers at once through ToInList.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlparser.Sql(@"AND T.DLR_ID IN (" + ToInList(dicParam["DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlparser.Sql(@"AND T.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID"]))
            {
                // A single order-type id is wrapped in commas and quoted, so it matches only a
                // whole entry of CC.ORDER_TYPES.
                string s = QuoteLiteral("," + dicParam["ORDER_TYPE_ID"].ToString() + ",");
                sqlparser.Sql(@" AND instr(CC.ORDER_TYPES, " + s + " ) > 0 ");
                
            }


            // Runs on the caller's transaction and returns the raw rows; ORDER_TYPES are not
            // turned into names here.
            return sqlparser.Query(dicParam, tran);
        }
    }
}
