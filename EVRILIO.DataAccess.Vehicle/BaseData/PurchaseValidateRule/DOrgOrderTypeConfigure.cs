/*
 * Manages which dealers may use which purchase order types for each car brand, over the order
 * type, brand mapping, dealer mapping and dealer master tables of an Oracle database. Queries are
 * built with SqlQueryParser from fixed SQL plus optional filters, and caller lists of brands,
 * order types and dealers are quoted by QuoteInList before they are placed in IN clauses.
 * QueryOrgOrderType returns, per order type and brand, comma-joined lists of mapping IDs and
 * concurrency IDs whose column names match the keys SaveOrgOrderType reads back. Saving deletes
 * the listed existing mappings in batches of 200 pairs, then inserts one fresh mapping per
 * matching dealer. CheckOrgOrderType and QueryOrderTypeForDLR share the private
 * QueryOrgOrderTypeOnly lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;
using System.Text;
namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule //命名空间
{
    public class DOrgOrderTypeConfigure
    {
        private readonly string SQLPATH = "CYVATRA/整车管理/基础数据/采购单类型维护/";

        /// <summary>
        /// 查询专营店采购单类型数据
        /// </summary>
        /// <param name="dicParameter">dicParameter</param>
        /// <returns>专营店采购单类型数据</returns>
        public DataTable QueryOrgOrderType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // Subquery A lists each enabled order type with every brand it is mapped to, showing
            // the mapping's enable flag as text; DECODE yields null for values other than 1 and 0.
            // Subquery B groups enabled mappings of enabled dealers with ORG_TYPE 1 or 3 by order
            // type and brand, joining their IDs with WM_CONCAT. The LEFT JOIN keeps order types
            // that no such dealer uses, with null lists. The trailing WHERE 1 = 1 lets every
            // filter below start with AND.
            sqlQueryParser.Sql(@"    SELECT 0 AS IS_SELECTED,
                        A.CAR_BRAND_CODE,
                        A.ORDER_TYPE_ID /*采购单类型ID*/,
                        A.ORDER_TYPE_NAME /*采购单类型名称*/,
                        A.IS_ENABLE_NAME,
                        B.ORG_ORDER_TYPE_ID_LIST /*专营店采购单类型表ID列表*/,
                        B.UPDATE_CONTROL_ID_LIST /*并发控制ID列表*/,
                        B.DLR_ID_LIST /*专营店ID列表*/,
                        B.DLR_SHORT_NAME_LIST /*专营店名称列表*/
                    FROM (SELECT B.ORDER_TYPE_ID,
                                B.ORDER_TYPE_NAME,
                                A.CAR_BRAND_CODE,
                                DECODE(A.IS_ENABLE, '1', '启用', '0', '停用') IS_ENABLE_NAME
                            FROM T_VE_DB_ORDER_TYPE_BRAND A
                            INNER JOIN T_VE_DB_ORDER_TYPE B ON A.ORDER_TYPE_ID =
                                                            B.ORDER_TYPE_ID
                            WHERE B.IS_ENABLE = '1') A
                    LEFT JOIN (SELECT B.ORDER_TYPE_ID,
                                    B.CAR_BRAND_CODE,
                                    WMSYS.WM_CONCAT(B.ORG_ORDER_TYPE_ID) AS ORG_ORDER_TYPE_ID_LIST,
                                    WMSYS.WM_CONCAT(B.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_ID_LIST,
                                    WMSYS.WM_CONCAT(B.DLR_ID) AS DLR_ID_LIST,
                                    WMSYS.WM_CONCAT(C.DLR_SHORT_NAME) AS DLR_SHORT_NAME_LIST
                                FROM T_VE_DB_ORG_ORDER_TYPE B
                                INNER JOIN T_MDM_ORG_DLR C ON B.DLR_ID = C.DLR_ID
                                WHERE B.IS_ENABLE = '1'
                                  AND C.IS_ENABLE = '1'
                                  AND C.ORG_TYPE IN ('1','3')
                                GROUP BY B.ORDER_TYPE_ID, B.CAR_BRAND_CODE) B ON A.ORDER_TYPE_ID =
                                                                                B.ORDER_TYPE_ID
                                                                            AND A.CAR_BRAND_CODE =
                                                                                B.CAR_BRAND_CODE WHERE 1 = 1 ");

            sqlQueryParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Brand and order type lists arrive as comma-separated strings; QuoteInList turns them
            // into quoted literals, so B1,B2 becomes 'B1','B2', before they are concatenated into
            // the IN clause.
            if (dicParameter.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE_LIST"]))
            {
                sqlQueryParser.Sql(" AND A.CAR_BRAND_CODE IN (" + QuoteInList(dicParameter["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParameter.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParameter["ORDER_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql(" AND A.ORDER_TYPE_ID IN (" + QuoteInList(dicParameter["ORDER_TYPE_ID_LIST"]) + " ) ");
            }
            return sqlQueryParser.Query(dicParameter, tran);
        }

        /// <summary>
        /// 查询专营店采购单类型数据
        /// </summary>
        /// <param name="dicParameter">dicParameter</param>
        /// <returns>专营店采购单类型数据</returns>
        public DataTable QueryOrderTypeForDLR(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // A null dictionary and a missing or empty DLR_ID or CAR_BRAND_CODE are rejected here;
            // ORDER_TYPE_ID is not required by this method.
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            return QueryOrgOrderTypeOnly(tran, dicParameter);
        }

        /// <summary>
        /// Turns a comma-separated list into Oracle string literals. Each item is trimmed, one pair
        /// of surrounding single quotes is removed and doubled quotes inside are collapsed; then
        /// inner quotes are doubled again and the item is wrapped in quotes. Input that is already
        /// quoted therefore comes out unchanged: A01, 'B''C' becomes 'A01','B''C'. Null or empty
        /// input is returned as is, and an empty item becomes ''.
        /// </summary>
        private static string QuoteInList(string strList)
        {
            if (string.IsNullOrEmpty(strList))
                return strList;
            string[] arrItems = strList.Split(',');
            for (int i = 0; i < arrItems.Length; i++)
            {
                string strItem = arrItems[i].Trim();
                if (strItem.Length >= 2 && strItem.StartsWith("'") && strItem.EndsWith("'"))
                    strItem = strItem.Substring(1, strItem.Length - 2).Replace("''", "'");
                arrItems[i] = "'" + strItem.Replace("'", "''") + "'";
            }
            return string.Join(",", arrItems);
        }

        /// <summary>
        /// Returns enabled dealer mappings whose order type is also enabled. The brand mapping
        /// table is not joined, so the brand filter applies to the mapping row's own
        /// CAR_BRAND_CODE. Both callers, QueryOrderTypeForDLR and CheckOrgOrderType, validate their
        /// keys before calling it.
        /// </summary>
        private DataTable QueryOrgOrderTypeOnly(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            sqlQueryParser.Sql(@" SELECT
                          B.DLR_ID
                          ,B.ORDER_TYPE_ID
                          ,A.ORDER_TYPE_NAME
                          FROM T_VE_DB_ORG_ORDER_TYPE B 
                          INNER JOIN T_VE_DB_ORDER_TYPE A ON A.ORDER_TYPE_ID=B.ORDER_TYPE_ID
                          WHERE 1=1 
                          AND A.IS_ENABLE='1' 
                          AND B.IS_ENABLE='1' 
                        ");

            sqlQueryParser.Sql("DLR_ID", " AND B.DLR_ID=@DLR_ID ");
            sqlQueryParser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            sqlQueryParser.Sql("ORDER_TYPE_ID", " AND B.ORDER_TYPE_ID=@ORDER_TYPE_ID ");

            return sqlQueryParser.Query(dicParameter, tran);
        }

        /// <summary>
        /// 保存专营店采购单类型数据
        /// </summary>
        /// <param name="dicParameter">dicParameter</param>
        public void SaveOrgOrderType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The deletes and inserts below all run on this transaction, so it is required along
            // with ORDER_TYPE_ID, CAR_BRAND_CODE and MODIFIER. DLR_ID_LIST, ORG_ORDER_TYPE_ID_LIST
            // and UPDATE_CONTROL_ID_LIST are read later without a ContainsKey check, so callers
            // pass them as keys even when they are empty.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("ORDER_TYPE_ID") || string.IsNullOrEmpty(dicParameter["ORDER_TYPE_ID"]))
            {
                throw new DataAccessException("参数ORDER_TYPE_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            // The dealer list is overwritten in place with its quoted form, so the caller's
            // dictionary holds 'D1','D2' afterwards. intDLR_ID holds the quoted items, and
            // DLR_ID_LIST_TEST starts as a copy that is turned into the SQL filter used by the
            // inserts.
            dicParameter["DLR_ID_LIST"] = QuoteInList(dicParameter["DLR_ID_LIST"]);
            string[] intDLR_ID = dicParameter["DLR_ID_LIST"].Split(',');
            dicParameter["DLR_ID_LIST_TEST"] = dicParameter["DLR_ID_LIST"];
            #region 专营店多于800的拼接
            // Above 800 dealers, the list is cut into several IN lists joined by OR. At each index
            // that is a nonzero multiple of 100, the text of that item gets a suffix that closes
            // the current list with an empty '' entry and opens a new one. For example, 'D100'
            // becomes 'D100', '') or DLR_ID in ('' and the next item follows, so each IN list
            // holds about 100 entries, well under Oracle's 1000-expression limit.
            if (intDLR_ID.Length > 800)
            {
                for (int i = 0; i < intDLR_ID.Length; i++)
                {
                    if (i > 0 && i % 100 == 0)
                    {
                        string strDlrId = dicParameter["DLR_ID_LIST"].ToString().Split(',')[i].ToString();
                        string strTrimmedDlrId = strDlrId.TrimStart(',');
                        dicParameter["DLR_ID_LIST_TEST"] = dicParameter["DLR_ID_LIST_TEST"].ToString().Replace(strTrimmedDlrId, strTrimmedDlrId + ", '') or DLR_ID in ('' ");
                    }
                }
                // The outer parentheses keep the OR-joined lists grouped under a single AND.
                dicParameter["DLR_ID_LIST_TEST"] = " AND ( A.DLR_ID IN ( " + dicParameter["DLR_ID_LIST_TEST"] + " ) ) ";
            }
            else
            {
                dicParameter["DLR_ID_LIST_TEST"] = " AND  A.DLR_ID IN ( " + dicParameter["DLR_ID_LIST_TEST"] + "  )";
            }
            #endregion
            // Existing mappings are deleted only when both the mapping ID list and its concurrency
            // ID list are non-empty. The two lists are paired by position, so a length mismatch
            // aborts the save as a concurrency failure before anything is deleted.
            if (!string.IsNullOrEmpty(dicParameter["ORG_ORDER_TYPE_ID_LIST"])
                && !string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID_LIST"]))
            {
                string[] intORG_ORDER_TYPE_ID = dicParameter["ORG_ORDER_TYPE_ID_LIST"].Split(',');
                string[] intUPDATE_CONTROL_ID = dicParameter["UPDATE_CONTROL_ID_LIST"].Split(',');
                if (intORG_ORDER_TYPE_ID.Length != intUPDATE_CONTROL_ID.Length)
                    throw new ConcurrencyException("保存失败");

                StringBuilder strUPDATE_CONTROL_ID = new StringBuilder();
                int j = 0;
                for (int i = 0; i < intORG_ORDER_TYPE_ID.Length; i++)
                {
                    // Each pair becomes ORG_ORDER_TYPE_ID='x' AND UPDATE_CONTROL_ID='y' with a
                    // leading OR; since AND binds tighter than OR, a batch matches any exact pair.
                    // Quotes inside values are doubled.
                    strUPDATE_CONTROL_ID.AppendFormat("OR ORG_ORDER_TYPE_ID='{0}' AND UPDATE_CONTROL_ID='{1}'  ",
                        intORG_ORDER_TYPE_ID[i].Replace("'", "''"), intUPDATE_CONTROL_ID[i].Replace("'", "''"));
                    j = j + 1;
                    // A batch is flushed after 200 pairs or at the last pair, and Substring(2)
                    // drops the leading OR. With 450 pairs the delete runs three times, for 200,
                    // 200 and 50 pairs. The parentheses keep the OR chain under the brand and
                    // order type filters.
                    if (j == 200 || i == intORG_ORDER_TYPE_ID.Length - 1)
                    {
                        dicParameter["UPDATE_CONTROL_CONDITION"] = string.Format("({0})", strUPDATE_CONTROL_ID.ToString().Substring(2));

                        // Deletes only enabled rows of this brand and order type whose ID and
                        // concurrency ID match a pair from the list.
                        SqlQueryParser.Update(@"DELETE FROM T_VE_DB_ORG_ORDER_TYPE 
                                                          WHERE IS_ENABLE     =1
                                                          AND CAR_BRAND_CODE  =@CAR_BRAND_CODE
                                                          AND ORDER_TYPE_ID   =@ORDER_TYPE_ID
                                                          AND" + dicParameter["UPDATE_CONTROL_CONDITION"], dicParameter, tran, "ORDER_TYPE_ID", "CAR_BRAND_CODE");
                        j = 0;
                        strUPDATE_CONTROL_ID = new StringBuilder();
                    }
                }
                // With no dealers after quoting (an empty list, or a first item that is empty or
                // the empty literal ''), the save ends after the deletes: the listed mappings are
                // removed and none are added.
                if (string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]) ||
                     dicParameter["DLR_ID_LIST"].Split(',').Length == 0 ||
                     string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"].Split(',')[0]) ||
                     dicParameter["DLR_ID_LIST"].Split(',')[0] == "''")
                {
                    return;
                }
                int intDlr_id_List = dicParameter["DLR_ID_LIST"].Split(',').Length;
                // Inserts one enabled row for each dealer in T_MDM_ORG_DLR matched by the
                // DLR_ID_LIST_TEST filter, each with new SYS_GUID IDs, SYSDATE timestamps and
                // MODIFIER as creator and modifier. Dealer master rows are matched by ID only,
                // with no enable filter. The inserted row count is compared with the number of
                // dealer IDs sent.
                if (intDlr_id_List == SqlQueryParser.Update(@" INSERT INTO T_VE_DB_ORG_ORDER_TYPE
                                            (   ORG_ORDER_TYPE_ID      /*专营店采购单类型表ID*/
                                                ,DLR_ID             /*专营店ID列表*/ 
                                                ,ORDER_TYPE_ID      /*采购单类型ID*/
                                                ,IS_ENABLE          /*数据是否启用*/
                                                ,CREATED_DATE       /*创建时间*/
                                                ,CREATOR            /*创建人*/
                                                ,LAST_UPDATED_DATE  /*最后更新时间*/
                                                ,MODIFIER           /*最后更新人员*/
                                                ,UPDATE_CONTROL_ID  /*并发控制字段列表*/
                                                ,CAR_BRAND_CODE     /*品牌编码*/ 
                                            )
                                            SELECT                    
                                            SYS_GUID()              /*专营店采购单类型表ID*/
                                            ,A.DLR_ID               /*专营店ID列表*/ 
                                            ,@ORDER_TYPE_ID    /*采购单类型ID*/
                                            ,1                      /*数据是否启用*/
                                            ,SYSDATE                /*创建时间*/
                                            ,@MODIFIER           /*创建人*/
                                            ,SYSDATE                /*最后更新时间*/
                                            ,@MODIFIER           /*最后更新人员*/
                                            ,SYS_GUID()             /*并发控制字段列表*/
                                            ,@CAR_BRAND_CODE     /*品牌编码*/ 
                                            FROM T_MDM_ORG_DLR A
                                            WHERE 1=1   " + dicParameter["DLR_ID_LIST_TEST"],
                        dicParameter,
                        tran,
                        "CAR_BRAND_CODE",
                        "MODIFIER", "ORDER_TYPE_ID"))
                    return;
            }
            else
            {
                // With no existing mappings to remove, only the insert runs, with the same
                // empty-list exit and the same DLR_ID_LIST_TEST filter as above.
                if (string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]) ||
                     dicParameter["DLR_ID_LIST"].Split(',').Length == 0 ||
                     string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"].Split(',')[0]) ||
                     dicParameter["DLR_ID_LIST"].Split(',')[0] == "''")
                {
                    return;
                }
                int intDlr_id_List = dicParameter["DLR_ID_LIST"].Split(',').Length;
                if (intDlr_id_List == SqlQueryParser.Update(
                                                @" INSERT INTO T_VE_DB_ORG_ORDER_TYPE
                                            (   ORG_ORDER_TYPE_ID      /*专营店采购单类型表ID*/
                                                ,DLR_ID             /*专营店ID列表*/ 
                                                ,ORDER_TYPE_ID      /*采购单类型ID*/
                                                ,IS_ENABLE          /*数据是否启用*/
                                                ,CREATED_DATE       /*创建时间*/
                                                ,CREATOR            /*创建人*/
                                                ,LAST_UPDATED_DATE  /*最后更新时间*/
                                                ,MODIFIER           /*最后更新人员*/
                                                ,UPDATE_CONTROL_ID  /*并发控制字段列表*/
                                                ,CAR_BRAND_CODE     /*品牌编码*/ 
                                            )
                                            SELECT                    
                                            SYS_GUID()              /*专营店采购单类型表ID*/
                                            ,A.DLR_ID               /*专营店ID列表*/ 
                                            ,@ORDER_TYPE_ID    /*采购单类型ID*/
                                            ,1                      /*数据是否启用*/
                                            ,SYSDATE                /*创建时间*/
                                            ,@MODIFIER           /*创建人*/
                                            ,SYSDATE                /*最后更新时间*/
                                            ,@MODIFIER           /*最后更新人员*/
                                            ,SYS_GUID()             /*并发控制字段列表*/
                                            ,@CAR_BRAND_CODE     /*品牌编码*/ 
                                            FROM T_MDM_ORG_DLR A
                                            WHERE 1 = 1    " + dicParameter["DLR_ID_LIST_TEST"],
                                            dicParameter,
                                            tran,
                                            "CAR_BRAND_CODE",
                                            "MODIFIER", "ORDER_TYPE_ID"))
                    return;

            }
        }

        /// <summary>
        /// 查询专营店采购单类型数据
        /// </summary>
        /// <param name="tran">tran</param>
        /// <param name="dicParameter">dicParameter</param>
        /// <returns>专营店采购单类型数据</returns>
        private DataTable QueryOrderTypeOnly(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Same lookup as QueryOrgOrderTypeOnly with the table aliases swapped, plus an
            // optional DLR_ID_LIST_TEST clause. That clause is appended as SQL text, not as a
            // bound parameter, and must name the dealer column A.DLR_ID, which is the form
            // SaveOrgOrderType builds.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            sqlQueryParser.Sql(@"
                          SELECT
                          A.DLR_ID
                          ,A.ORDER_TYPE_ID
                          ,B.ORDER_TYPE_NAME
                          FROM T_VE_DB_ORG_ORDER_TYPE A 
                          INNER JOIN T_VE_DB_ORDER_TYPE B ON B.ORDER_TYPE_ID=A.ORDER_TYPE_ID
                          WHERE 1=1 
                          AND A.IS_ENABLE='1' 
                          AND B.IS_ENABLE='1' ");
            if (dicParameter.ContainsKey("DLR_ID_LIST_TEST") && !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST_TEST"]))
            {
                sqlQueryParser.Sql(dicParameter["DLR_ID_LIST_TEST"]);
            }
            sqlQueryParser.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID ");
            sqlQueryParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            sqlQueryParser.Sql("ORDER_TYPE_ID", " AND A.ORDER_TYPE_ID=@ORDER_TYPE_ID ");

            return sqlQueryParser.Query(dicParameter, tran);
        }

        /// <summary>
        /// 检查专营店采购单类型数据
        /// </summary>
        /// <param name="dicParameter">dicParameter</param>
        public IDictionary<string, string> CheckOrgOrderType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // All three keys are required, so the lookup checks a single combination of dealer,
            // brand and order type.
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("ORDER_TYPE_ID") || string.IsNullOrEmpty(dicParameter["ORDER_TYPE_ID"]))
            {
                throw new DataAccessException("参数ORDER_TYPE_ID不能为空");
            }
            IDictionary<string, string> dicMessage = new Dictionary<string, string>();
            Boolean boolIsCanUse = true;
            string strUserMessage = string.Empty;

            DataTable dtOrgOrderType = QueryOrgOrderTypeOnly(tran, dicParameter);
            // Any returned row means the dealer may use the order type. No row gives flag "0" with
            // a refusal message rather than an exception, so callers must read the flag.
            if (dtOrgOrderType != null && dtOrgOrderType.Rows != null && dtOrgOrderType.Rows.Count > 0 && dtOrgOrderType.Rows[0] != null)
            {
                boolIsCanUse = true;
                strUserMessage = "专营店可使用该采购单类型";
            }
            else
            {
                boolIsCanUse = false;
                strUserMessage = "专营店不可使用该采购单类型";
            }
            dicMessage[MessageType.消息返回标记] = boolIsCanUse ? "1" : "0";
            dicMessage[MessageType.用户提醒信息] = strUserMessage;
            return dicMessage;
        }

        /// <summary>
        /// 查询品牌采购单类型
        /// </summary>
        /// <param name="tran">tran</param>
        /// <param name="dicParameter">dicParameter</param>
        /// <returns>品牌采购单类型数据</returns>
        public DataTable QueryCarBrandOrderType(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Lists order types mapped to brands where both the brand mapping and the order type
            // are enabled. CAR_BRAND_CODE_LIST narrows the result to several brands after
            // QuoteInList quotes them, and CAR_BRAND_CODE narrows it to one.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            sqlQueryParser.Sql(@"SELECT 
                        A.CAR_BRAND_CODE
                        ,B.ORDER_TYPE_ID
                        ,B.ORDER_TYPE_NAME 
                      FROM T_VE_DB_ORDER_TYPE_BRAND A INNER JOIN T_VE_DB_ORDER_TYPE B 
                      ON A.ORDER_TYPE_ID=B.ORDER_TYPE_ID 
                      WHERE  A.IS_ENABLE='1' 
                        AND B.IS_ENABLE='1'
          ");
            if (dicParameter.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE_LIST"]))
            {
                sqlQueryParser.Sql("  AND  A.CAR_BRAND_CODE IN ( " + QuoteInList(dicParameter["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            sqlQueryParser.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            return sqlQueryParser.Query(dicParameter, tran);
        }

        /// <summary>
        /// 查询专营店可使用的采购单类型
        /// </summary>
        /// <param name="tran">tran</param>
        /// <param name="dicParam">dicParam</param>
        /// <returns>专营店可使用的采购单类型</returns>
        public DataTable QueryDlrCanUseOrderTypeBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // A dealer mapping counts only when the mapping, its order type and the brand mapping
            // for the same order type and brand are all enabled. Disabling the order type for a
            // brand therefore hides it from every dealer without touching dealer rows.
            sqlQueryParser.Sql(@"SELECT A.DLR_ID /*专营店ID*/,
                               A.ORDER_TYPE_ID /*采购单类型ID*/,
                               B.ORDER_TYPE_NAME /*采购单类型*/,
                               A.CAR_BRAND_CODE /*品牌编码*/
                          FROM T_VE_DB_ORG_ORDER_TYPE A
                         INNER JOIN T_VE_DB_ORDER_TYPE B ON A.ORDER_TYPE_ID = B.ORDER_TYPE_ID
                         INNER JOIN T_VE_DB_ORDER_TYPE_BRAND C ON A.ORDER_TYPE_ID = C.ORDER_TYPE_ID
                                                              AND A.CAR_BRAND_CODE =
                                                                  C.CAR_BRAND_CODE
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                        ");
            sqlQueryParser.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID /*专营店ID*/");
            sqlQueryParser.Sql("ORDER_TYPE_ID", "   AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID /*采购单类型ID*/");
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"].ToString()))
            {
                sqlQueryParser.Sql(" AND A.ORDER_TYPE_ID IN (" + QuoteInList(dicParam["ORDER_TYPE_ID_LIST"].ToString()) + ")");
            }
            sqlQueryParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            // ORDER BY has to be appended after every filter. TO_NUMBER sorts order type IDs
            // numerically, so 9 comes before 10, and Oracle raises an error if a selected
            // ORDER_TYPE_ID is not numeric text.
            sqlQueryParser.Sql(@" ORDER BY A.CAR_BRAND_CODE, TO_NUMBER(A.ORDER_TYPE_ID), A.DLR_ID
                        ");
            return sqlQueryParser.Query(dicParam, null);
        }
    }
}
