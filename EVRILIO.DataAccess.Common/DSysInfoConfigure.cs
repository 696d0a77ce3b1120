/*
 * Reads and updates rows of the system parameter table T_CYVATRA_SYS_INFO through static helpers
 * that share no state beyond a constant. Each query builds a SELECT with a new SqlQueryParser,
 * ties an AND filter to each parameter key, and hands the dictionary and transaction to Query. The
 * code-list query first turns a comma-separated PARAMETER_CODE_LIST into one bind parameter per
 * code. UpdateSysInfo checks its required keys, copies the current row into
 * T_CYVATRA_SYS_INFO_LOG, then updates the row matched on UPDATE_CONTROL_ID, and succeeds only
 * when both statements touch exactly one row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using EVRILIO.Tools;
using System.Text;

namespace EVRILIO.DataAccess.Common
{
    ///<summary>
    ///系统配置表
    ///</summary>
    public class DSysInfoConfigure
    {

        private static readonly string SQLPATH = "CYVATRA/系统公共/系统配置表/";

        ///<summary>
        ///根据参数编号查询系统参数信息
        ///</summary>
        ///<param name="tran">DB事务管理对象</param>
        ///<param name="dicParameter">查询参数 : 集团编号，组织编号，参数编号，车型品牌编号</param>
        ///<returns>表中信息查询结果</returns>
        ///<exception cref="DulpicateException">表中数据重复异常</exception>
        ///<exception cref="DataAccessException">一般数据存取异常</exception>
        ///<exception cref="Exception">其他异常</exception>
        public static DataTable QuerySysInfoByCode(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // This overload rejects a null transaction up front, while the overload below takes
            // the dictionary first and lets tran default to null.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            SqlQueryParser p = new SqlQueryParser();
            // WHERE 1 = 1 is always true, so every filter added after it can start with AND,
            // whichever of them ends up in the text.
            p.Sql(@"SELECT SYS_INFO_ID /*主键字段ID*/,
                               DLR_ID /*参数所属专营店*/,
                               BUSINESS_MODLE /*参数所属模块*/,
                               MODLE_SUBCLASS /*参数分类*/,
                               PARAMETER_CODE /*参数编号*/,
                               PARAMETER_NAME /*参数名称*/,
                               PARAMETER_VALUE /*参数值*/,
                               IS_ENABLE /*参数值是否可用*/,
                               REMARK /*备注*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人员*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               CAR_BRAND_CODE /*参数所属品牌*/,
                               ATTRIBUTE1 /*扩展字段1*/,
                               ATTRIBUTE2 /*扩展字段2*/,
                               ATTRIBUTE3 /*扩展字段3*/,
                               ATTRIBUTE4 /*扩展字段4*/,
                               ATTRIBUTE5 /*扩展字段5*/
                          FROM T_CYVATRA_SYS_INFO
                         WHERE 1 = 1
                        ");

            // Each filter is registered with the dictionary key whose value fills its @
            // placeholder, and DLR_ID, PARAMETER_CODE and CAR_BRAND_CODE are bound as VarChar.
            p.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID", DbDataType.VarChar);
            p.Sql("PARAMETER_CODE", "   AND PARAMETER_CODE = @PARAMETER_CODE", DbDataType.VarChar);
            p.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);

            return p.Query(dicParameter, tran);

        }
        ///<summary>
        ///根据参数编号查询系统参数信息
        ///</summary>
        ///<param name="tran">DB事务管理对象</param>
        ///<param name="dicParameter">查询参数 : 集团编号，组织编号，参数编号，车型品牌编号</param>
        ///<returns>表中信息查询结果</returns>
        ///<exception cref="DulpicateException">表中数据重复异常</exception>
        ///<exception cref="DataAccessException">一般数据存取异常</exception>
        ///<exception cref="Exception">其他异常</exception>
        public static DataTable QuerySysInfoByCode(IDictionary<string, string> dicParameter, DbTransaction tran = null)
        {
            // There is no null check here: tran may be null, including by default, and is passed
            // unchanged to Query along with dicParameter.
            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT SYS_INFO_ID /*主键字段ID*/,
                               DLR_ID /*参数所属专营店*/,
                               BUSINESS_MODLE /*参数所属模块*/,
                               MODLE_SUBCLASS /*参数分类*/,
                               PARAMETER_CODE /*参数编号*/,
                               PARAMETER_NAME /*参数名称*/,
                               PARAMETER_VALUE /*参数值*/,
                               IS_ENABLE /*参数值是否可用*/,
                               REMARK /*备注*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人员*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               CAR_BRAND_CODE /*参数所属品牌*/,
                               ATTRIBUTE1 /*扩展字段1*/,
                               ATTRIBUTE2 /*扩展字段2*/,
                               ATTRIBUTE3 /*扩展字段3*/,
                               ATTRIBUTE4 /*扩展字段4*/,
                               ATTRIBUTE5 /*扩展字段5*/
                          FROM T_CYVATRA_SYS_INFO
                         WHERE 1 = 1
                        ");

            p.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID", DbDataType.VarChar);
            p.Sql("PARAMETER_CODE", "   AND PARAMETER_CODE = @PARAMETER_CODE", DbDataType.VarChar);
            p.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);

            return p.Query(dicParameter, tran);
        }

        ///<summary>
        ///根据系统参数编号列表查询系统参数信息列表
        ///</summary>
        ///<param name="tran">DB事务管理对象</param>
        ///<param name="dicParameter">查询参数 : 集团编号，组织编号，参数编号列表，车型品牌编号</param>
        ///<returns>表中信息查询结果</returns>
        ///<exception cref="DulpicateException">表中数据重复异常</exception>
        ///<exception cref="DataAccessException">一般数据存取异常</exception>
        ///<exception cref="Exception">其他异常</exception>
        public static DataTable QuerySysInfoByCodeList(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // This follows the same transaction rule as QuerySysInfoByCode, but the
            // PARAMETER_CODE_LIST entry replaces the single PARAMETER_CODE filter.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT SYS_INFO_ID /*主键字段ID*/,
                               DLR_ID /*参数所属专营店*/,
                               BUSINESS_MODLE /*参数所属模块*/,
                               MODLE_SUBCLASS /*参数分类*/,
                               PARAMETER_CODE /*参数编号*/,
                               PARAMETER_NAME /*参数名称*/,
                               PARAMETER_VALUE /*参数值*/,
                               IS_ENABLE /*参数值是否可用*/,
                               REMARK /*备注*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人员*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               CAR_BRAND_CODE /*参数所属品牌*/,
                               ATTRIBUTE1 /*扩展字段1*/,
                               ATTRIBUTE2 /*扩展字段2*/,
                               ATTRIBUTE3 /*扩展字段3*/,
                               ATTRIBUTE4 /*扩展字段4*/,
                               ATTRIBUTE5 /*扩展字段5*/
                          FROM T_CYVATRA_SYS_INFO
                         WHERE 1 = 1
                        ");

            // Working on a copy means the generated PARAMETER_CODE_LIST_n keys go into
            // queryParameter and never into the caller's dictionary. The Dictionary copy
            // constructor also throws on a null dicParameter.
            Dictionary<string, string> queryParameter = new Dictionary<string, string>(dicParameter);
            // Reading through the indexer means PARAMETER_CODE_LIST must be present in
            // dicParameter; a null or empty value gives an empty list.
            List<string> codes = SplitCodeList(dicParameter["PARAMETER_CODE_LIST"]);

            p.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID", DbDataType.VarChar);
            // An empty list becomes IN (NULL). That is valid SQL but matches no row, because a
            // comparison with NULL is never true, so the query returns an empty table instead of
            // failing on IN ().
            if (codes.Count == 0)
            {
                p.Sql(" AND PARAMETER_CODE IN (NULL)");
            }
            else
            {
                p.Sql(" AND PARAMETER_CODE IN (");
                // Each code gets its own numbered bind parameter instead of being pasted into the
                // text. For codes A and B the clause becomes IN
                // (@PARAMETER_CODE_LIST_0,@PARAMETER_CODE_LIST_1), with A and B stored under those
                // keys in queryParameter.
                for (int i = 0; i < codes.Count; i++)
                {
                    string key = "PARAMETER_CODE_LIST_" + i;
                    queryParameter[key] = codes[i];
                    // The comma goes before every placeholder but the first, so the list has no
                    // leading or trailing comma.
                    p.Sql(key, (i > 0 ? "," : "") + "@" + key, DbDataType.VarChar);
                }
                p.Sql(")");
            }
            p.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);

            // queryParameter is passed because only it holds the numbered keys the placeholders
            // refer to.
            return p.Query(queryParameter, tran);

        }

        /// <summary>
        /// Splits a comma-separated list while honouring single quotes: inside quotes, commas and
        /// spaces are kept and a doubled quote stands for one quote; outside quotes, whitespace is
        /// dropped and empty items are skipped. For example, " 'a b', c,,'it''s' " yields a b, c
        /// and it's. An unclosed quote keeps the rest of the text, commas included, as one item,
        /// and '' on its own yields nothing.
        /// </summary>
        private static List<string> SplitCodeList(string list)
        {
            List<string> items = new List<string>();
            if (string.IsNullOrEmpty(list)) return items;
            StringBuilder item = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < list.Length; i++)
            {
                char c = list[i];
                if (c == '\'')
                {
                    // The doubled-quote check applies only while quoted, and i++ skips the second
                    // quote so it is not taken as the closing one.
                    if (quoted && i + 1 < list.Length && list[i + 1] == '\'') { item.Append('\''); i++; }
                    else quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    // Skipping empty items means ,, or a trailing comma adds nothing.
                    if (item.Length > 0) items.Add(item.ToString());
                    // Setting Length to 0 empties the builder so it can collect the next item.
                    item.Length = 0;
                }
                else if (quoted || !char.IsWhiteSpace(c))
                {
                    item.Append(c);
                }
            }
            // The last item has no comma after it, so it is added here.
            if (item.Length > 0) items.Add(item.ToString());
            return items;
        }

        ///<summary>
        ///根据参数分类查询系统参数信息
        ///</summary>
        ///<param name="dicParameter">查询参数 : 集团编号，组织编号，参数分类，车型品牌编号</param>
        ///<returns>表中信息查询结果</returns>
        ///<exception cref="DulpicateException">表中数据重复异常</exception>
        ///<exception cref="DataAccessException">一般数据存取异常</exception>
        ///<exception cref="Exception">其他异常</exception>
        public static DataTable QuerySysInfoBySubClass(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // This uses the same pattern as QuerySysInfoByCode, but filters on MODLE_SUBCLASS
            // instead of PARAMETER_CODE.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT SYS_INFO_ID /*主键字段ID*/,
                               DLR_ID /*参数所属专营店*/,
                               BUSINESS_MODLE /*参数所属模块*/,
                               MODLE_SUBCLASS /*参数分类*/,
                               PARAMETER_CODE /*参数编号*/,
                               PARAMETER_NAME /*参数名称*/,
                               PARAMETER_VALUE /*参数值*/,
                               IS_ENABLE /*参数值是否可用*/,
                               REMARK /*备注*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人员*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               CAR_BRAND_CODE /*参数所属品牌*/,
                               ATTRIBUTE1 /*扩展字段1*/,
                               ATTRIBUTE2 /*扩展字段2*/,
                               ATTRIBUTE3 /*扩展字段3*/,
                               ATTRIBUTE4 /*扩展字段4*/,
                               ATTRIBUTE5 /*扩展字段5*/
                          FROM T_CYVATRA_SYS_INFO
                         WHERE 1 = 1
                        ");

            p.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID", DbDataType.VarChar);
            p.Sql("MODLE_SUBCLASS", "   AND MODLE_SUBCLASS = @MODLE_SUBCLASS", DbDataType.VarChar);
            p.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);

            return p.Query(dicParameter, tran);

        }

        /// <summary>
        /// 保存系统信息
        /// </summary>
        /// <param name="tran">DB事务管理对象</param>
        /// <param name="dicParameter">更新参数 : 参数值，修改人，专营店ID，参数编号，车型品牌编号，并发控制字段，扩展字段</param>
        /// <returns></returns>
        ///<exception cref="DulpicateException">表中数据重复异常</exception>
        ///<exception cref="DataAccessException">一般数据存取异常</exception>
        ///<exception cref="Exception">其他异常</exception>
        public static bool UpdateSysInfo(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            #region 数据的基本检查
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // The six keys checked below must be present with non-empty values, because the WHERE
            // clauses and the SET list bind them. ATTRIBUTE1 to ATTRIBUTE5 are optional.
            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"]))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }

            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }

            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");

            }

            if (!dicParameter.ContainsKey("PARAMETER_CODE") || string.IsNullOrEmpty(dicParameter["PARAMETER_CODE"]))
            {
                throw new DataAccessException("参数PARAMETER_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }

            #endregion
            StringBuilder strAttributesql = new StringBuilder();
            List<string> attributeParams = new List<string>();
            // An attribute column is set whenever its key exists, even with an empty value, and
            // its name is recorded so it is bound later. Absent keys leave the column as it is.
            if (dicParameter.ContainsKey("ATTRIBUTE1") )
            {
                strAttributesql.Append(" ,ATTRIBUTE1=@ATTRIBUTE1 ");
                attributeParams.Add("ATTRIBUTE1");
            }
            if (dicParameter.ContainsKey("ATTRIBUTE2") )
            {
                strAttributesql.Append(" ,ATTRIBUTE2=@ATTRIBUTE2 ");
                attributeParams.Add("ATTRIBUTE2");
            }

            if (dicParameter.ContainsKey("ATTRIBUTE3") )
            {
                strAttributesql.Append(" ,ATTRIBUTE3=@ATTRIBUTE3 ");
                attributeParams.Add("ATTRIBUTE3");
            }

            if (dicParameter.ContainsKey("ATTRIBUTE4") )
            {
                strAttributesql.Append(" ,ATTRIBUTE4=@ATTRIBUTE4 ");
                attributeParams.Add("ATTRIBUTE4");
            }

            if (dicParameter.ContainsKey("ATTRIBUTE5") )
            {
                strAttributesql.Append(" ,ATTRIBUTE5=@ATTRIBUTE5 ");
                attributeParams.Add("ATTRIBUTE5");
            }
            // This is always appended, so each successful update gives the row a new
            // UPDATE_CONTROL_ID. A later call still carrying the old value then matches no row.
            strAttributesql.Append(" ,UPDATE_CONTROL_ID=SYS_GUID() ");
            // This writes ATTRIBUTESQL into the caller's dictionary, so the dictionary passed in
            // is changed by this call.
            dicParameter["ATTRIBUTESQL"] = strAttributesql.ToString();
            //2.1    复制当前操作的数据，生成一条新的数据插入系统配置表历史管理表
            string strSql = @"INSERT INTO T_CYVATRA_SYS_INFO_LOG
                (SYS_INFO_LOG_ID /*参数日志表ID*/,
                 SYS_INFO_ID /*参数表ID*/,
                 DLR_ID /*参数所属专营店*/,
                 BUSINESS_MODLE /*参数所属模块*/,
                 MODLE_SUBCLASS /*参数分类*/,
                 PARAMETER_CODE /*参数编号*/,
                 PARAMETER_NAME /*参数名称*/,
                 PARAMETER_VALUE /*参数值*/,
                 IS_ENABLE /*参数值是否可用*/,
                 REMARK /*备注*/,
                 CREATED_DATE /*创建时间*/,
                 CREATOR /*创建人*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 MODIFIER /*最后更新人员*/,
                 SDP_USER_ID /*SDP用户ID*/,
                 SDP_ORG_ID /*SDP组织ID*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/,
                 CAR_BRAND_CODE /*参数所属品牌*/,
                 ATTRIBUTE1 /*扩展字段1*/,
                 ATTRIBUTE2 /*扩展字段2*/,
                 ATTRIBUTE3 /*扩展字段3*/,
                 ATTRIBUTE4 /*扩展字段4*/,
                 ATTRIBUTE5 /*扩展字段5*/)
                SELECT SYS_GUID(),
                       A.SYS_INFO_ID /*参数表ID*/,
                       A.DLR_ID /*参数所属专营店*/,
                       A.BUSINESS_MODLE /*参数所属模块*/,
                       A.MODLE_SUBCLASS /*参数分类*/,
                       A.PARAMETER_CODE /*参数编号*/,
                       A.PARAMETER_NAME /*参数名称*/,
                       A.PARAMETER_VALUE /*参数值*/,
                       A.IS_ENABLE /*参数值是否可用*/,
                       A.REMARK /*备注*/,
                       A.CREATED_DATE /*创建时间*/,
                       A.CREATOR /*创建人*/,
                       A.LAST_UPDATED_DATE /*最后更新时间*/,
                       A.MODIFIER /*最后更新人员*/,
                       A.SDP_USER_ID /*SDP用户ID*/,
                       A.SDP_ORG_ID /*SDP组织ID*/,
                       A.UPDATE_CONTROL_ID /*并发控制字段*/,
                       A.CAR_BRAND_CODE /*参数所属品牌*/,
                       A.ATTRIBUTE1 /*扩展字段1*/,
                       A.ATTRIBUTE2 /*扩展字段2*/,
                       A.ATTRIBUTE3 /*扩展字段3*/,
                       A.ATTRIBUTE4 /*扩展字段4*/,
                       A.ATTRIBUTE5 /*扩展字段5*/
                  FROM T_CYVATRA_SYS_INFO A
                 WHERE 1 = 1
                   AND A.DLR_ID = @DLR_ID
                   AND A.PARAMETER_CODE = @PARAMETER_CODE
                   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // The log insert runs before the update so it copies the row's values as they were. It
            // matches on the same four keys, including the caller's UPDATE_CONTROL_ID, gives each
            // log row a new SYS_GUID() ID, and binds only the names listed after tran.
            int iLogNum = SqlQueryParser.Update(strSql, dicParameter, tran,
                                                "DLR_ID",
                                                "PARAMETER_CODE",
                                                "CAR_BRAND_CODE",
                                                "UPDATE_CONTROL_ID");

            // strAttributesql starts with " ," and ends with a space, so it slots between MODIFIER
            // = @MODIFIER and WHERE. With only ATTRIBUTE2 given, the SET list ends in
            // ,ATTRIBUTE2=@ATTRIBUTE2 ,UPDATE_CONTROL_ID=SYS_GUID().
            string strSql2 = @"UPDATE T_CYVATRA_SYS_INFO
                 SET PARAMETER_VALUE   = @PARAMETER_VALUE,
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @MODIFIER " + strAttributesql.ToString() + @"WHERE 1 = 1
                 AND DLR_ID = @DLR_ID
                 AND PARAMETER_CODE = @PARAMETER_CODE
                 AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            // The bound names are the six required keys plus exactly those attribute keys whose
            // placeholders were put into strSql2.
            List<string> updateParams = new List<string>
            {
                "PARAMETER_VALUE",
                "MODIFIER",
                "DLR_ID",
                "PARAMETER_CODE",
                "CAR_BRAND_CODE",
                "UPDATE_CONTROL_ID"
            };
            updateParams.AddRange(attributeParams);

            //2.2    更新系统配置表参数信息
            int iUpdateNum = SqlQueryParser.Update(strSql2, dicParameter, tran, updateParams.ToArray());

            // Success requires exactly one logged row and one updated row; a stale or unknown
            // UPDATE_CONTROL_ID makes both counts 0.
            if (iLogNum == 1 && iUpdateNum == 1) return true;

            // Both statements ran on tran, so whether the log insert is undone after this
            // exception depends on how that transaction is then ended.
            throw new ConcurrencyException("保存失败");

        }

    }
}
