/*
 * Reads and rewrites the links between vehicle configurations and the stock houses they ship from,
 * stored in T_VE_DB_CARTYPE_HOUSE. The main query returns one row per configuration that has an
 * enabled distribute-mode '1' record, with that configuration's house links folded into
 * comma-separated strings. The validity check reuses that query with one configuration, house and
 * brand, and reports whether any row came back. Saving takes rows in the same column shape and,
 * for each row, replaces the configuration's links with one new link per house ID on the caller's
 * transaction. A separate query lists dealer product rows joined to enabled houses, with optional
 * single-value, LIKE and literal-list filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common;
using System.Data;


namespace EVRILIO.DataAccess.Vehicle.BaseData 
{
    /// <summary>
    /// 车型发车仓库配置功能数据操作类 
    /// </summary>
    public class DCarConfigSourceStoreConfigure
    {
        readonly string strSqlPre = "CYVATRA/整车管理/基础数据/车型发车仓库设置/";

        #region 查询

        /// <summary>
        /// 查询车型发车仓库配置
        /// </summary>
        /// <param name="paraIn">查询条件实体</param>
        /// <returns>车型发车仓库配置表</returns>
        public DataTable QueryCarConfigSourceStoreConfig(IDictionary<string, string> paraIn)
        {
            // The INNER JOIN to T_VE_DB_CARCONFIG_DISMODE keeps only configurations with an
            // enabled record whose DISTRIBUTE_MODE is '1'. The LEFT JOIN to the grouped subquery
            // keeps configurations that have no house links; their BB columns come back null. The
            // subquery counts links whose IS_ENABLE is '0' or '1', but only for houses that are
            // enabled. WM_CONCAT joins house IDs, house names, link IDs and control IDs into
            // comma-separated strings per configuration and brand.
            SqlQueryParser spQuery = new SqlQueryParser();
            spQuery.Sql(@"SELECT AA.CAR_BRAND_CODE,
                                AA.CAR_BRAND_CN,
                               AA.CAR_SERIES_CODE,
                               AA.CAR_SERIES_CODE || '/' || AA.CAR_SERIES_CN AS CAR_SERIES_CODECN,
                               AA.BASE_SERIES_CODE,
                               AA.BASE_SERIES_CODE || '/' || AA.BASE_CAR_SERIES_CN AS BASE_SERIES_CODECN,
                               AA.SMALL_CAR_TYPE_CODE,
                               AA.CAR_CONFIG_CODE,
                               AA.CAR_CONFIG_ID,
                               BB.CAR_STOCK_HOUSE_IDS,
                               BB.CAR_HOUSE_NAMES,
                               BB.CARTYPE_HOUSE_IDS,
                               BB.UPDATE_CONTROL_IDS
                          FROM V_VE_BASE_CARTYPECONFIG AA
                          INNER  JOIN T_VE_DB_CARCONFIG_DISMODE CC
                          ON AA.CAR_CONFIG_ID=CC.CAR_CONFIG_ID AND CC.IS_ENABLE='1'
                          AND CC.DISTRIBUTE_MODE='1'
                          LEFT JOIN

                         (SELECT A.CAR_CONFIG_ID,
                                 A.CAR_BRAND_CODE,
                                 WMSYS.WM_CONCAT(A.CAR_STOCK_HOUSE_ID) AS CAR_STOCK_HOUSE_IDS,
                                 WMSYS.WM_CONCAT(B.CAR_HOUSE_NAME) AS CAR_HOUSE_NAMES,
                                 WMSYS.WM_CONCAT(A.CARTYPE_HOUSE_ID) AS CARTYPE_HOUSE_IDS,
                                 WMSYS.WM_CONCAT(A.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_IDS
                            FROM T_VE_DB_CARTYPE_HOUSE A
                           INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B
                              ON A.CAR_STOCK_HOUSE_ID = B.CAR_STOCK_HOUSE_ID
                             AND B.IS_ENABLE = '1'
                             AND A.IS_ENABLE IN ('0', '1')
                           WHERE 1 = 1");
            // This fragment closes the subquery and opens the outer WHERE with 1 = 1, so every
            // condition added afterwards can begin with AND.
            spQuery.Sql(@"GROUP BY A.CAR_CONFIG_ID, A.CAR_BRAND_CODE) BB
                            ON AA.CAR_CONFIG_ID = BB.CAR_CONFIG_ID
                           AND AA.CAR_BRAND_CODE = BB.CAR_BRAND_CODE
                         WHERE 1 = 1");
            // The comma-separated CAR_CONFIG_IDS value becomes a literal IN list, with single
            // quotes doubled in each value. For example, "C1,C2" appends AND AA.CAR_CONFIG_ID IN
            // ('C1','C2'). Values are not trimmed, so a space after a comma stays part of the next
            // value.
            if (paraIn.ContainsKey("CAR_CONFIG_IDS") && paraIn["CAR_CONFIG_IDS"] != null && paraIn["CAR_CONFIG_IDS"].ToString() != "")
            {
                string strCAR_CONFIG_IDS = paraIn["CAR_CONFIG_IDS"];
                string[] lstCAR_CONFIG_IDS = strCAR_CONFIG_IDS.Split(',');
                spQuery.Sql(" AND AA.CAR_CONFIG_ID IN (");
                for (int i = 0; i < lstCAR_CONFIG_IDS.Length; i++)
                {
                    // Every element except the last is followed by a comma, and the last one
                    // closes the parenthesis. As a result, a single value such as "C1" yields IN
                    // ('C1').
                    if (i < lstCAR_CONFIG_IDS.Length - 1)
                        spQuery.Sql("'" + lstCAR_CONFIG_IDS[i].ToString().Replace("'", "''") + "',");
                    else
                        spQuery.Sql("'" + lstCAR_CONFIG_IDS[i].ToString().Replace("'", "''") + "')");
                }
            }
            // Each requested house ID is tested against the aggregated BB.CAR_STOCK_HOUSE_IDS,
            // with commas wrapped around both sides so only whole elements match. For example,
            // ',H10,H1,' contains ',H1,', while 'H1' alone does not match ',H10,'. The tests are
            // ORed inside one parenthesis. A configuration with no links has a null aggregate, so
            // INSTR yields null and the row drops out.
            if (paraIn.ContainsKey("CAR_STOCK_HOUSE_IDS") && paraIn["CAR_STOCK_HOUSE_IDS"] != null && paraIn["CAR_STOCK_HOUSE_IDS"].ToString() != "")
            {
                string strCAR_STOCK_HOUSE_IDS = paraIn["CAR_STOCK_HOUSE_IDS"];
                string[] lstCAR_STOCK_HOUSE_IDS = strCAR_STOCK_HOUSE_IDS.Split(',');
                spQuery.Sql(" AND (");
                for (int i = 0; i < lstCAR_STOCK_HOUSE_IDS.Length; i++)
                {
                    if (i < lstCAR_STOCK_HOUSE_IDS.Length - 1)
                        spQuery.Sql("instr(',' || RTRIM(BB.CAR_STOCK_HOUSE_IDS) || ',',',' || '" + lstCAR_STOCK_HOUSE_IDS[i].ToString().Replace("'", "''") + "' || ',') >=1 OR");
                    else
                        spQuery.Sql("instr(',' || RTRIM(BB.CAR_STOCK_HOUSE_IDS) || ',',',' || '" + lstCAR_STOCK_HOUSE_IDS[i].ToString().Replace("'", "''") + "' || ',') >=1 )");
                }
            }
            // This brand equality condition is keyed to CAR_BRAND_CODE, and paraIn is handed to
            // Query to supply @CAR_BRAND_CODE.
            spQuery.Sql("CAR_BRAND_CODE", "AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);//品牌
            DataTable dtResult = spQuery.Query(paraIn);//执行查询
            return dtResult;
        }
        #endregion

        #region 保存
        /// <summary>
        /// 保存车型与发车仓库的关系
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="paraIn">车型仓库的关系参数，非空。</param>
        public void SaveCarConfigSourceStoreConfig(DbTransaction tran, IDictionary<string, object> paraIn)
        {
            // PARAIN must hold a DataTable, otherwise the cast throws. USER_ID is read before the
            // empty-table check. The same dic object is reused for every row, so each key is
            // overwritten per row, and CAR_STOCK_HOUSE_ID keeps the last value from the previous
            // row until it is set again.
            DataTable dtCarSotckHouseConfigData = (DataTable)paraIn["PARAIN"];
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic["USER_ID"] = paraIn["USER_ID"].ToString();
            if (dtCarSotckHouseConfigData == null || dtCarSotckHouseConfigData.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入车型发车仓库数据！");
            }

            // Each row needs the columns CAR_CONFIG_ID, CAR_BRAND_CODE, CAR_STOCK_HOUSE_IDS,
            // CAR_CONFIG_CODE and UPDATE_CONTROL_IDS, which match what
            // QueryCarConfigSourceStoreConfig returns. If a later row throws, the changes from
            // earlier rows are already in tran, and the caller decides whether to commit them.
            foreach (DataRow dr in dtCarSotckHouseConfigData.Rows)
            {
                dic["CAR_CONFIG_ID"] = dr["CAR_CONFIG_ID"].ToString();
                dic["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                // The row's house-ID list is stored under the key CARTYPE_HOUSE_IDS and is split
                // into house IDs further down. A DBNull value turns into an empty string, which
                // triggers the "please choose a house" exception on the next check.
                dic["CARTYPE_HOUSE_IDS"] = dr["CAR_STOCK_HOUSE_IDS"].ToString();
                dic["CAR_CONFIG_CODE"] = dr["CAR_CONFIG_CODE"].ToString();
                if (StringHelper.IsNullOrEmpty(dic["CARTYPE_HOUSE_IDS"]))
                    throw new DataAccessException("车型" + dic["CAR_CONFIG_CODE"] + "请选择发车仓库");
                dic["UPDATE_CONTROL_IDS"] = dr["UPDATE_CONTROL_IDS"].ToString();
                

                #region 查询是否已存在车型与发车仓库的关系表
                SqlQueryParser spQuery = new SqlQueryParser();
                spQuery.Sql(@"SELECT A.CARTYPE_HOUSE_ID, /*车型与发车仓库的关系ID*/
                               A.CREATOR, /*创建人*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_DB_CARTYPE_HOUSE A /*车型与发车仓库的关系表*/
                         WHERE A.IS_ENABLE IN ('1', '0')
                        ");
                spQuery.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.VarChar); //车型配置ID
                spQuery.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar); //品牌编码
                DataTable dt = spQuery.Query(dic);
                #endregion 

                #region 删除车型仓库的关系数据表
                // The DELETE runs only when the lookup found existing links. It binds only
                // CAR_CONFIG_ID, the one key listed after tran. It therefore removes this
                // configuration's links for every brand, both enabled and disabled, before the new
                // links are inserted.
                if (dt != null && dt.Rows.Count > 0)
                {
                    string cmdT = @"DELETE FROM T_VE_DB_CARTYPE_HOUSE A
                           WHERE 
                        A.CAR_CONFIG_ID=@CAR_CONFIG_ID";
                    SqlQueryParser.Update(cmdT, dic, tran, "CAR_CONFIG_ID");
                }
                #endregion 

                #region 插入车型仓库的关系数据表
                // Each comma-separated house ID becomes one inserted link, so "H1,H2" produces two
                // rows. Each row gets fresh SYS_GUID values for both the link ID and the control
                // ID, IS_ENABLE set to 1, and USER_ID with SYSDATE as both creator and modifier.
                // IDs are not trimmed, and a repeated ID is inserted twice.
                string[] strArrWarehouseIds = dic["CARTYPE_HOUSE_IDS"].Split(',');
                for (int j = 0; j < strArrWarehouseIds.Length; j++)
                {
                    dic["CAR_STOCK_HOUSE_ID"] = strArrWarehouseIds[j].ToString();
                    string cmdI = @" INSERT INTO T_VE_DB_CARTYPE_HOUSE A
                                         (
              	                           A.CARTYPE_HOUSE_ID,
              	                           A.CAR_CONFIG_ID,
              	                           A.CAR_STOCK_HOUSE_ID,
              	                           A.CAR_BRAND_CODE,
              	                           A.CREATOR,
              	                           A.CREATED_DATE,
              	                           A.MODIFIER,
              	                           A.LAST_UPDATED_DATE,
              	                           A.IS_ENABLE,
              	                           A.UPDATE_CONTROL_ID
                                        )
                                        VALUES
                                        (
              	                          SYS_GUID(),	/*CARTYPE_HOUSE_ID:车型与发车仓库的关系ID*/
              	                          @CAR_CONFIG_ID,	/*CAR_CONFIG_ID:车型配置ID*/
              	                          @CAR_STOCK_HOUSE_ID,	/*CAR_STOCK_HOUSE_ID:整车仓库ID*/
              	                          @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
              	                          @USER_ID,	/*CREATOR:创建人*/
                                          SYSDATE,	            /*CREATED_DATE:创建时间*/
              	                          @USER_ID,	/*MODIFIER:最后更新人员*/
              	                          SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
              	                          1,	/*IS_ENABLE:是否可用*/
              	                          SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                                        )";
                    #endregion
                    // The four key names after tran are the dic entries this insert binds, one for
                    // each @ parameter in cmdI.
                    SqlQueryParser.Update(cmdI, dic, tran, "CAR_CONFIG_ID","CAR_STOCK_HOUSE_ID","CAR_BRAND_CODE","USER_ID");
                }
            }
        }

        /// <summary>
        /// 检查免息采购单车型配置发车仓库是否有效
        /// </summary>
        /// <param name="paraIn"></param>
        /// <returns></returns>
        public IDictionary<string, string> CheckMXCarConfigSourceStoreValid(IDictionary<string, string> paraIn)
        {
            // The method needs paraIn plus non-empty CAR_CONFIG_ID, CAR_STOCK_HOUSE_ID and
            // CAR_BRAND_CODE. Any missing value throws before a query is built.
            if (paraIn == null)
                throw new DataAccessException("参数paraIn不能为空");
            if (!paraIn.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(paraIn["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("参数BASE_SERIES_ID不能为空");
            }
            if (!paraIn.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(paraIn["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_HOUSE_ID不能为空");
            }
            if (!paraIn.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(paraIn["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            IDictionary<string, string> rtnIfm = new Dictionary<string, string>();
            bool isValid = true;
            string strMsg = string.Empty;

            // The single IDs are copied into the plural keys that QueryCarConfigSourceStoreConfig
            // reads, so each becomes a one-element filter. Since that method splits on commas, a
            // value that contains commas widens the filter to match any of its parts.
            IDictionary<string, string> dicQueryParam = paraIn.DicConstruct();
            dicQueryParam["CAR_BRAND_CODE"] = paraIn["CAR_BRAND_CODE"];
            dicQueryParam["CAR_STOCK_HOUSE_IDS"] = paraIn["CAR_STOCK_HOUSE_ID"];
            dicQueryParam["CAR_CONFIG_IDS"] = paraIn["CAR_CONFIG_ID"];
            DataTable dtCarConfigSourceStoreConfig = this.QueryCarConfigSourceStoreConfig(dicQueryParam);
            // The check passes when at least one row comes back. That happens when the
            // configuration has enabled distribute mode '1', the brand matches, and the house
            // appears among the configuration's links to enabled houses.
            if (dtCarConfigSourceStoreConfig != null && dtCarConfigSourceStoreConfig.Rows.Count > 0)
            {
                isValid = true;
                strMsg = "免息采购单车型配置发车仓库有效";
            }
            else
            {
                isValid = false;
                strMsg = "免息采购单车型配置发车仓库无效";

            }

            // The result holds "1" or "0" under the return-flag key, plus the matching user
            // message. The method never throws for the invalid case.
            rtnIfm[MessageType.消息返回标记] = isValid ? "1" : "0";
            rtnIfm[MessageType.用户提醒信息] = strMsg;
            return rtnIfm;
        }
        /// <summary>
        /// 查询专营店仓库信息
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>专营店仓库信息</returns>
        public DataTable QueryDlrFreeHouseInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The query uses comma joins. It keeps V_VE_PRODUCE rows with SUPPLY_STATUS 'SP' or
            // 'TP' that link through an enabled CH row to an enabled SH house. TC is outer-joined
            // with (+) on configuration, exterior colour and interior colour, so product rows
            // without a colour record remain. The result has one row per product row per enabled
            // house link.
            SqlQueryParser spQuery = new SqlQueryParser();
            spQuery.Sql(@"  SELECT T.ORG_CAR_CONFIG_ID, /*车型配置网点关系ID*/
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
                                 SH.CAR_STOCK_HOUSE_ID, /* 仓库ID*/
                                 SH.CAR_HOUSE_NAME /* 仓库名称*/
                            FROM V_VE_PRODUCE            T,
                                 T_VE_DB_CARTYPE_HOUSE   CH,
                                 T_VE_DB_CAR_STOCK_HOUSE SH,
                                 T_MDM_CAR_TYPE_COLOR TC,
                                 V_VE_BASE_CARTYPECONFIG C
                           WHERE T.CAR_CONFIG_ID = CH.CAR_CONFIG_ID
                             AND CH.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                             AND T.CAR_BRAND_CODE = CH.CAR_BRAND_CODE
                             AND CH.IS_ENABLE = '1'
                             AND SH.IS_ENABLE = '1'
                             AND T.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                             AND T.SUPPLY_STATUS IN ('SP', 'TP')
                             AND T.CAR_CONFIG_ID = TC.CAR_CONFIG_ID(+)
                           AND T.CAR_COLOR_ID = TC.CAR_COLOR_ID(+)
                           AND T.CAR_INCOLOR_ID = TC.CAR_INCOLOR_ID(+)
                        ");
            // Each keyed condition that follows is tied to the named dicParam entry, and dicParam
            // is handed to Query together with tran.
            spQuery.Like("CAR_HOUSE_NAME", "     AND SH.CAR_HOUSE_NAME LIKE @CAR_HOUSE_NAME", PercentSignStyle.RightAndLeft);
            spQuery.Sql("DLR_ID", "     AND T.DLR_ID = @DLR_ID /*专营店ID*/", DbDataType.VarChar);
            spQuery.Sql("CAR_STOCK_HOUSE_ID", "     AND CH.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID /*仓库ID*/", DbDataType.VarChar);
            spQuery.Sql("CAR_CONFIG_ID", "     AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID /* 车型配置ID*/", DbDataType.VarChar);
            spQuery.Sql("CAR_COLOR_ID", "     AND T.CAR_COLOR_ID = @CAR_COLOR_ID /* 颜色ID*/", DbDataType.VarChar);
            spQuery.Sql("CAR_INCOLOR_ID", "     AND T.CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰色ID*/", DbDataType.VarChar);
            spQuery.Sql("CAR_BRAND_CODE", "     AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌*/", DbDataType.VarChar);
            // Any non-empty COLOR_SUPPLY_STATUS turns this filter on, and its actual value is
            // never used. NVL treats a product with no TC match as 'SP', so such products still
            // pass.
            if (dicParam.ContainsKey("COLOR_SUPPLY_STATUS") && dicParam["COLOR_SUPPLY_STATUS"].ToString() != "")
            {
                spQuery.Sql(" AND NVL(TC.SUPPLY_STATUS,'SP') IN ('SP','TP')");
            }
            // Each *_LIST key is a comma-separated list that ToQuotedInList turns into literal IN
            // items. The key is skipped when it is absent or empty, and the lists combine with
            // AND.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                spQuery.Sql("AND T.CAR_CONFIG_ID IN (" + ToQuotedInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                spQuery.Sql("AND T.CAR_INCOLOR_ID IN (" + ToQuotedInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                spQuery.Sql("AND T.CAR_COLOR_ID IN (" + ToQuotedInList(dicParam["CAR_COLOR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                spQuery.Sql("AND T.DLR_ID IN (" + ToQuotedInList(dicParam["DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                spQuery.Sql("AND T.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            
            // The query runs on the caller's transaction, so it can see rows that transaction has
            // written but not yet committed.
            return spQuery.Query(dicParam, tran);
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为安全的带引号SQL IN列表
        /// </summary>
        /// <param name="strList">逗号分隔的值列表，值可带单引号</param>
        /// <returns>带引号的IN列表</returns>
        private static string ToQuotedInList(string strList)
        {
            // The input is split on commas, and each item is trimmed. One pair of surrounding
            // single quotes is removed if present, any remaining quotes are doubled, and the item
            // is rewrapped in quotes. For example, "'A', B,C'D" becomes 'A','B','C''D', and "A,,B"
            // becomes 'A','','B'. A lone ' is shorter than two characters, so it is kept and
            // becomes ''''.
            string[] lstItems = strList.Split(',');
            for (int i = 0; i < lstItems.Length; i++)
            {
                string strItem = lstItems[i].Trim();
                if (strItem.Length >= 2 && strItem.StartsWith("'") && strItem.EndsWith("'"))
                    strItem = strItem.Substring(1, strItem.Length - 2);
                lstItems[i] = "'" + strItem.Replace("'", "''") + "'";
            }
            return string.Join(",", lstItems);
        }
    }
}
#endregion
