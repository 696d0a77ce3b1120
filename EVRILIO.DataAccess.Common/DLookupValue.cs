/*
 * Reads lookup value lists. The multi-type and single-type queries go through the
 * CYVATRALookupValue cache. The type list, the database-backed value list and the existence check
 * query T_CYVATRA_LOOKUP_TYPE or T_CYVATRA_LOOKUP_VALUE through SqlQueryParser, limited to enabled
 * rows. QuerySingleValueListFromDB uses SplitCodeList to turn a comma-separated, optionally quoted
 * code string into one bound parameter per code. The two single-type queries time their work with
 * DateHelper.CalRunTime and pass the figure to WriteLog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using EVRILIO.CacheData.COMMON;

using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Common
{
    /// <summary> 
    /// <para>System: 经销商管理系统</para>
    /// <para>SubSystem: 共通 </para>
    /// <para>Description: 下拉列表查询处理类</para>
    /// </summary>
    public class DLookupValue
    {

        /// <summary>
        /// 查询多个类型下面的下拉列表
        /// </summary>
        /// <param name="typeCodeList">类型编码列表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryValueList(List<string> typeCodeList)
        {
         // Returns whatever the cache builds for the given type codes, with no query issued here.
         return    CYVATRALookupValue.GetMutiTypeValue(typeCodeList);
        }

        /// <summary>
        /// 查询类型下的下拉列表
        /// </summary>
        /// <param name="typeCode">类型编码</param>
        /// <returns>下拉列表集合</returns>
        public DataTable QuerySingleValueList(string typeCode)
        {
             DateTime beginTime=System.DateTime.Now;
                // The two null arguments are passed unchanged to the cache lookup.
                DataTable dt= CYVATRALookupValue.GetSingleTypeValue(typeCode, null, null);
                 int Seconds = DateHelper.CalRunTime(beginTime, System.DateTime.Now);
               
                WriteLog("QuerySingleValueList,执行时间" + Seconds.ToString() + "毫秒");
                return dt;
        }

        /// <summary>
        /// 查询所有的类型
        /// </summary>
        /// <returns>值的清单</returns>
        public DataTable QueryTypeList()
        {
               IDictionary<string,string> dic=new Dictionary<string,string>();
                // With TYPE at 0, the clause below reduces to "0 = 0", so every enabled type is
                // returned. The IN list is the literal 1 from TYPE_CODE and would only matter if
                // TYPE were 1.
                dic["TYPE"] = "0";
                dic["TYPE_CODE"] = "1";

                SqlQueryParser sqlParser = new SqlQueryParser();

                sqlParser.Sql(@"SELECT T.LOOKUP_TYPE_CODE AS TYPE_VALUE, T.LOOKUP_TYPE_NAME AS TYPE_NAME
                            FROM T_CYVATRA_LOOKUP_TYPE T
                           WHERE T.IS_ENABLE = '1'");

                //共通
                sqlParser.Sql("TYPE", string.Format("AND ((1 = @TYPE AND T.LOOKUP_TYPE_CODE IN ({0})) OR 0 = @TYPE)", dic["TYPE_CODE"]));

                // 调用对应方法获取DataTable
                return sqlParser.Query(dic);
            
            
        }

        /// <summary>
        ///  查询类型下的从数据库内取值下拉列表
        /// </summary>
        /// <param name="typeCode">类型编码</param>
        /// <returns>下拉列表集合</returns>
        public DataTable QuerySingleValueListFromDB(string typeCode)
        {
            DateTime beginTime = System.DateTime.Now;
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["TYPE"] = "1";//区分前缀
                // An empty code is replaced by "1", but a null code is not: null reaches
                // SplitCodeList, yields no codes and ends as one empty-string parameter.
                if (typeCode == string.Empty)
                    dic["TYPE_CODE"] = "1";
                else
                {
                    dic["TYPE_CODE"] =typeCode;
                }

                SqlQueryParser sqlParser = new SqlQueryParser();

                sqlParser.Sql(@"SELECT V.LOOKUP_VALUE_CODE AS CODE,
                                 V.LOOKUP_VALUE_NAME AS NAME,
                                 V.LOOKUP_TYPE_CODE  AS TYPE_CODE,
                                 V.LOOKUP_TYPE_NAME  AS TYPE_NAME,
                                 V.ATTRIBUTE1,
                                 V.ATTRIBUTE2,
                                 V.ATTRIBUTE3,
                                 V.ATTRIBUTE4,
                                 V.ATTRIBUTE5
                            FROM T_CYVATRA_LOOKUP_VALUE V
                           WHERE V.IS_ENABLE = '1'");
                // 类型编码条件
                List<string> codes = SplitCodeList(dic["TYPE_CODE"]);
                // Keeps at least one placeholder so the IN list is never empty.
                if (codes.Count == 0)
                    codes.Add(string.Empty);
                string[] codeNames = new string[codes.Count];
                // Each code gets its own parameter, so "'A','B'" gives TYPE_CODE_0=A,
                // TYPE_CODE_1=B and the clause IN (@TYPE_CODE_0,@TYPE_CODE_1).
                for (int i = 0; i < codes.Count; i++)
                {
                    dic["TYPE_CODE_" + i] = codes[i];
                    codeNames[i] = "@TYPE_CODE_" + i;
                }
                // TYPE is 1 here, so the IN filter applies.
                sqlParser.Sql("TYPE", string.Format("AND ((1 = @TYPE AND V.LOOKUP_TYPE_CODE IN ({0})) OR 0 = @TYPE)", string.Join(",", codeNames)));
                //排序
                sqlParser.Sql("ORDER BY V.ORDER_NO ASC");

                // 调用对应方法获取DataTable
                 DataTable dt=   sqlParser.Query(dic);
                int Seconds = DateHelper.CalRunTime(beginTime, System.DateTime.Now);
                WriteLog("QuerySingleValueListFromDB,执行时间" + Seconds.ToString() + "毫秒");
                return dt;
        }

        /// <summary>
        /// Returns true when at least one enabled value row matches both codes in dicParameter. A
        /// null tran throws. A null dictionary, or a missing or empty code, returns false without
        /// querying. The query runs with dicParameter alone.
        /// </summary>
        public bool ValidateLookupValue(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null)
                return false;

            if (!dicParameter.ContainsKey("LOOKUP_TYPE_CODE") || string.IsNullOrEmpty(dicParameter["LOOKUP_TYPE_CODE"]))
                return false;

            if (!dicParameter.ContainsKey("LOOKUP_VALUE_CODE") || string.IsNullOrEmpty(dicParameter["LOOKUP_VALUE_CODE"]))
                return false;

            SqlQueryParser sqlParser = new SqlQueryParser();

            sqlParser.Sql(@"SELECT 
                                    A.* 
                               FROM T_CYVATRA_LOOKUP_VALUE A ");
            // The fragments are keyed to the two codes the checks above require, so the WHERE that
            // the following AND conditions extend is present.
            sqlParser.Sql("LOOKUP_TYPE_CODE", "WHERE A.LOOKUP_TYPE_CODE=@LOOKUP_TYPE_CODE");
            sqlParser.Sql("LOOKUP_VALUE_CODE", "AND A.LOOKUP_VALUE_CODE=@LOOKUP_VALUE_CODE");
            sqlParser.Sql("AND A.IS_ENABLE='1'");
            DataTable dt = sqlParser.Query(dicParameter);
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0 && dt.Rows[0] != null)
            {
                return true;
            }
            return false;
        }

        private void WriteLog(string msg)
        {
        }

        /// <summary>
        /// 将逗号分隔的类型编码列表（可带单引号）拆分为编码集合
        /// </summary>
        private static List<string> SplitCodeList(string text)
        {
            // Walks the text once and skips leading whitespace before each item. A quoted item is
            // read to its closing quote, with '' kept as one quote, and anything after that quote
            // up to the next comma is dropped. An unquoted item is cut at the next comma and
            // trimmed. For example, " 'A''B' , C " gives [A'B, C]. Null or empty text gives no
            // codes, a leading comma gives an empty first code, and a trailing comma adds none.
            List<string> codes = new List<string>();
            if (text == null)
                return codes;
            int i = 0;
            while (i < text.Length)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
                StringBuilder code = new StringBuilder();
                if (i < text.Length && text[i] == '\'')
                {
                    i++;
                    while (i < text.Length)
                    {
                        if (text[i] == '\'')
                        {
                            // A doubled quote inside a quoted item is an escaped quote, not the
                            // end of the item.
                            if (i + 1 < text.Length && text[i + 1] == '\'')
                            {
                                code.Append('\'');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        code.Append(text[i]);
                        i++;
                    }
                    while (i < text.Length && text[i] != ',') i++;
                }
                else
                {
                    int start = i;
                    while (i < text.Length && text[i] != ',') i++;
                    code.Append(text.Substring(start, i - start).Trim());
                }
                codes.Add(code.ToString());
                // Steps over the comma that ended the item.
                i++;
            }
            return codes;
        }
    }
}
