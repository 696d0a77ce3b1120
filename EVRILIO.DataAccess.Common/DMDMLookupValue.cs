/*
 * Reads lookup value lists, either from the cache class CYVATRALookupValue or directly from the
 * database. QueryValueList turns a comma-separated string of type codes into a list for the cache,
 * and QuerySingleValueList takes one code's table from that result. The two FromDB methods build
 * queries with SqlQueryParser. One lists the known types, and the other returns one type's values
 * from that type's own table or from the shared T_CYVATRA_LOOKUP_VALUE.
 */
using EVRILIO.CacheData.COMMON;
using EVRILIO.Tools;
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.DataAccess.Common
{
    /// <summary>
    /// 值列表数据处理
    /// </summary>
    public class DMDMLookupValue
    {

        /// <summary>
        /// 通过类型编号查询对应的值列表信息
        /// </summary>
        /// <param name="typeCodeList">类型编号列表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryValueList(string typeCodeList)
        {            
            // Empty entries are dropped but the others are not trimmed, so "A,,B" yields A and B
            // while "A, B" keeps " B" with its space; a null argument throws on Split.
            string[] typeCodeArr = typeCodeList.Split(',');
            List<string> list = new List<string>();
            for (int i = 0; i < typeCodeArr.Length; i++)
            {
                if (typeCodeArr[i] == string.Empty)
                    continue;
                list.Add(typeCodeArr[i]);
            }
            return CYVATRALookupValue.GetMutiTypeValue(list);
        }

        /// <summary>
        ///  通过类型编号查询对应的值列表信息
        /// </summary>
        /// <param name="typeCode">类型编号</param>
        /// <returns></returns>
        public DataTable QuerySingleValueList(string typeCode)
        {

            IDictionary<string, object> dic = QueryValueList(typeCode);
            // The whole typeCode string is used as the key, so it is meant to be a single code;
            // the stored value is cast to DataTable.
            return (DataTable)dic[typeCode];

        }

        /// <summary>
        /// 当缓存没有时，查询数据库值列表信息
        /// </summary>
        /// <returns></returns>
        public DataTable QueryTypeListFromDB()
        {
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["TYPE"] = "0";
            dicParam["TYPE_CODE"] = "1";

            SqlQueryParser b = new SqlQueryParser();
            // The first part returns every row of the MDM type table with its value-table name,
            // and the second returns the enabled types with a null table name; UNION also drops
            // duplicate rows.
            b.Sql(@"select t.lookup_type_code AS TYPE_VALUE,t.lookup_type_name AS TYPE_NAME,t.lookup_value_table from t_cyvatra_mdm_lookup_type t
                          union
                          SELECT T.LOOKUP_TYPE_CODE AS TYPE_VALUE, T.LOOKUP_TYPE_NAME AS TYPE_NAME, null as lookup_value_table
                          FROM T_CYVATRA_LOOKUP_TYPE T
                          WHERE T.IS_ENABLE = '1'")
               .Like("DB", @"AND t.LOOKUP_TYPE_CODE  like @DB", PercentSignStyle.AppendRight);

            return b.Query(dicParam);

        }
        /// <summary>
        /// 根据类型编号查询对应的值列表信息
        /// </summary>
        /// <param name="typeCode">类型编号</param>
        /// <returns></returns>
        public DataTable QuerySingleValueListFromDB(string typeCode)
        {
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["TYPE_CODE"] = typeCode;

            SqlQueryParser b = new SqlQueryParser();
            b.Sql(@"select t.lookup_value_table from t_cyvatra_mdm_lookup_type t")
               .Sql("TYPE_CODE", @"where t.lookup_type_code=@TYPE_CODE", DbDataType.String);

            DataTable dt = b.Query(dicParam);

            DataTable dt1 = new DataTable();
            // When the type is in the MDM type table, its lookup_value_table names the table to
            // read, keeping only enabled rows; otherwise the values come from the shared table.
            if (dt.Rows.Count > 0)
            {
                string tableName = dt.Rows[0][0].ToString();
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                dicParam1["TABLE_NAME"] = tableName;
                b.Clear();
                dt1 = b.Sql(@"SELECT * ")
                    .Sql("TABLE_NAME", @"FROM @TABLE_NAME", DbDataType.String)
                     .Sql(@"WHERE IS_ENABLE = '1'")
                     .Query(dicParam1);
            }
            else
            {
                b.Clear();
                b.Sql(@"SELECT V.LOOKUP_VALUE_CODE AS CODE,
                                             V.LOOKUP_VALUE_NAME AS NAME,
                                             V.LOOKUP_TYPE_CODE  AS TYPE_CODE,
                                             V.LOOKUP_TYPE_NAME  AS TYPE_NAME,
                                             V.attribute1 as attribute1 
                                        FROM T_CYVATRA_LOOKUP_VALUE V
                                       WHERE V.IS_ENABLE = '1'");

                // Each code is trimmed of spaces and single quotes and bound to its own parameter,
                // numbered by keyList.Count so skipped empties leave no gaps: "'A', ,B" gives
                // TYPE_CODE_0 = A and TYPE_CODE_1 = B, and the clause reads IN
                // (@TYPE_CODE_0,@TYPE_CODE_1).
                string[] typeCodeArr = (dicParam["TYPE_CODE"] ?? string.Empty).Split(',');
                List<string> keyList = new List<string>();
                for (int i = 0; i < typeCodeArr.Length; i++)
                {
                    string code = typeCodeArr[i].Trim().Trim('\'');
                    if (code == string.Empty)
                        continue;
                    string key = "TYPE_CODE_" + keyList.Count;
                    dicParam[key] = code;
                    keyList.Add(key);
                }
                if (keyList.Count == 0)
                {
                    // IN (NULL) matches no row, so a code list with nothing usable returns an
                    // empty table instead of all values.
                    b.Sql(@"AND  V.LOOKUP_TYPE_CODE IN (NULL)");
                }
                else
                {
                    for (int i = 0; i < keyList.Count; i++)
                    {
                        b.Sql(keyList[i], (i == 0 ? "AND  V.LOOKUP_TYPE_CODE IN (" : ",") + "@" + keyList[i], DbDataType.String);
                    }
                    b.Sql(@")");
                }
                // Values come back in ORDER_NO order.
                b.Sql(@"ORDER BY V.ORDER_NO");

                dt1 = b.Query(dicParam);
            }
            return dt1;
        }
    }
}
