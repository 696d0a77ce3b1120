/*
 * Reads and writes VIP column definitions per car brand in T_VE_DB_VIP_COLUM through
 * SqlQueryParser. The query appends filter fragments to one SQL text and runs it with the
 * dictionary. Saving checks the required keys and then either updates a row or inserts one with a
 * SYS_GUID key, depending on whether UPDATE_CONTROL_ID is present. GetColumValue_Order returns the
 * current maxima of order number and value, CheckColumName finds rows with a clashing name, and
 * SaveColumOrder rewrites one row's order number. Both updates match on VIP_COLUM_ID together with
 * UPDATE_CONTROL_ID and throw when no row changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DBigCustomerColumSet
    {
        /// <summary>
        /// 查询大客户VIP字段
        /// </summary>
        public DataTable QueryBigCustomerColumSet(IDictionary<string, string> dicParam)
        {
          
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // IS_SELECT is the constant '0' in every row. The inner join on enabled brands drops
            // columns whose brand is disabled or absent, and DECODE gives a null label for any
            // IS_ENABLE other than 1 or 0. WHERE 1 = 1 lets each later fragment begin with AND.
            sqlQuery.Sql (@"SELECT '0' AS IS_SELECT,
                               B.CAR_BRAND_CN,
                               A.CAR_BRAND_CODE,
                               A.VIP_COLUM_ID,
                               A.COLUM_NAME,
                               A.COLUM_ORDER_NO,
                               A.COLUM_VALUE,
                               A.UPDATE_CONTROL_ID,
                               A.COLUM_CODE,
                               DECODE(A.IS_ENABLE,1,'启用',0,'停用'） AS IS_ENABLE_NAME,
                               A.IS_ENABLE
                          FROM T_VE_DB_VIP_COLUM A
                         INNER JOIN T_MDM_CAR_BRAND B
                            ON A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                           AND B.IS_ENABLE = '1'
                         WHERE 1 = 1
                       
                        ");


            // The brand list is a comma-separated string placed straight into the IN clause as
            // literals rather than as a bound parameter, so QuoteList must quote and escape each
            // code.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sqlQuery.Sql(" AND A.CAR_BRAND_CODE IN (" + QuoteList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            sqlQuery.Like("COLUM_NAME", " AND A.COLUM_NAME LIKE @COLUM_NAME ");
            sqlQuery.Sql("IS_ENABLE", " AND A.IS_ENABLE=@IS_ENABLE ");
            // Rows come back ordered by COLUM_ORDER_NO.
            sqlQuery.Sql("  ORDER BY A.COLUM_ORDER_NO ");
            return sqlQuery.Query(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的编码列表转为安全的SQL字符串列表
        /// </summary>
        private static string QuoteList(string list)
        {
            // Example: "A01, 'B02',C'3" splits into three items, which become 'A01', 'B02' and
            // 'C''3', joined as 'A01','B02','C''3'. An empty entry, as in "A,,B", becomes ''.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Whitespace is trimmed before quotes, so an already quoted code is not quoted
                // twice. Any quote left inside a code is doubled, which keeps it inside the SQL
                // literal.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void SaveBigCustomerColumSet(DbTransaction tran, IDictionary<string, Object> dicParam)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            if (dicParam == null)
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");

            // The required keys are checked in turn, and the first one that is missing or empty
            // decides the error message.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌不能为空！");
            }
            if (!dicParam.ContainsKey("COLUM_NAME") || StringHelper.IsNullOrEmpty(dicParam["COLUM_NAME"]))
            {
                throw new DataAccessException("列中文名称不能为空!");
            }
            if (!dicParam.ContainsKey("COLUM_ORDER_NO") || StringHelper.IsNullOrEmpty(dicParam["COLUM_ORDER_NO"]))
            {
                throw new DataAccessException("排列顺序不能为空");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || StringHelper.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("状态不能为空");
            }
           
            int cnt=0;

            // A non-empty UPDATE_CONTROL_ID selects the update branch, and its absence selects
            // insert. The names after tran match the @ parameters used in each statement.
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && dicParam["UPDATE_CONTROL_ID"]!=null && dicParam["UPDATE_CONTROL_ID"].ToString() != "")
            {
                // The update changes brand, name and status only; order number, value and code are
                // kept as inserted. A stale UPDATE_CONTROL_ID matches no row, and the user is
                // told to refresh.
                cnt = SqlQueryParser.Update(@"UPDATE T_VE_DB_VIP_COLUM A
                 SET A.CAR_BRAND_CODE    = @CAR_BRAND_CODE,
                     A.COLUM_NAME        = @COLUM_NAME,
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.IS_ENABLE         = @IS_ENABLE
               WHERE A.VIP_COLUM_ID = @VIP_COLUM_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID  "
                 , dicParam,
            tran, "CAR_BRAND_CODE", "COLUM_NAME", "USER_ID", "IS_ENABLE", "VIP_COLUM_ID","UPDATE_CONTROL_ID");
                if (cnt == 0)
                {
                    throw new DataAccessException("可能数据已经被修改，请刷新后重试！");
                }
            }
            else
            {
                // VIP_COLUM_ID comes from SYS_GUID, and USER_ID fills both CREATOR and MODIFIER.
                // UPDATE_CONTROL_ID and LAST_UPDATED_DATE are not listed, so they take whatever
                // values the table supplies.
                cnt= SqlQueryParser.Update(@"INSERT INTO T_VE_DB_VIP_COLUM A
                                                          (A.VIP_COLUM_ID,
                                                          A.COLUM_ORDER_NO,
                                                          A.CAR_BRAND_CODE,
                                                          A.COLUM_VALUE,
                                                          A.COLUM_CODE,
                                                          A.COLUM_NAME,
                                                          A.IS_ENABLE,
                                                          A.MODIFIER,
                                                          A.CREATOR
                                                          )
                                                          VALUES
                                                          (
                                                          SYS_GUID(),
                                                          @COLUM_ORDER_NO,
                                                          @CAR_BRAND_CODE,
                                                          @COLUM_VALUE,
                                                          @COLUM_CODE,
                                                          @COLUM_NAME,
                                                          @IS_ENABLE,
                                                          @USER_ID,
                                                          @USER_ID
                                                          )"
                                                           , dicParam,
                                                            tran, "COLUM_ORDER_NO", "CAR_BRAND_CODE", "COLUM_VALUE", "COLUM_CODE", "COLUM_NAME", "USER_ID", "IS_ENABLE");
            }
        
        }



        /// <summary>
        /// 获取大客户VIP字段 顺序和编码
        /// </summary>
        public IDictionary<string, string> GetColumValue_Order(IDictionary<string, string> dicParam)
        {
            // Both values are returned as strings. For example, order numbers 3 and 7 give "7",
            // and a table with no rows gives "0".
            IDictionary<string, string> dic = new Dictionary<string, string>();
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // NVL makes an empty table give 0, so Rows[0] always exists; with CAR_BRAND_CODE both
            // maxima are taken within that brand.
            sqlQuery.Sql(@" select  nvl(MAX(COLUM_ORDER_NO),0) AS COLUM_ORDER_NO   from T_VE_DB_VIP_COLUM ");
            sqlQuery.Sql("CAR_BRAND_CODE", " WHERE CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            DataTable dt = sqlQuery.Query(dicParam);
            dic["COLUM_ORDER_NO"] = dt.Rows[0][0].ToString();

            // Clear empties the SQL text built so far. Without it, the second SELECT would be
            // appended after the first one.
            sqlQuery.Clear();
            sqlQuery.Sql(@"select  nvl(MAX(COLUM_VALUE),0) AS COLUM_VALUE   from T_VE_DB_VIP_COLUM ");
            sqlQuery.Sql("CAR_BRAND_CODE", " WHERE CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            dt = sqlQuery.Query(dicParam);
            dic["COLUM_VALUE"] = dt.Rows[0][0].ToString();

          
            return dic;
        }

        /// <summary>
        /// 检查字段中文名是否重复
        /// </summary>
        public DataTable CheckColumName(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // The result holds one row per existing column with the same name, within the brand
            // when CAR_BRAND_CODE is bound. An empty table means the name is not yet used.
            sqlQuery.Sql(@" SELECT COLUM_NAME FROM T_VE_DB_VIP_COLUM WHERE 1 = 1 ");
            sqlQuery.Sql("COLUM_NAME", " AND COLUM_NAME=@COLUM_NAME  ");
            sqlQuery.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            return sqlQuery.Query(dicParam);


        }


        /// <summary>
        /// 排序上移和下移
        /// </summary>
        public void SaveColumOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
           

            // Each call rewrites the order number of one row. Exchanging the positions of two rows
            // therefore takes two calls, and running both under the same transaction lets a
            // failure on the second one roll back the first.
            if (!dicParam.ContainsKey("COLUM_ORDER_NO") || StringHelper.IsNullOrEmpty(dicParam["COLUM_ORDER_NO"]))
            {
                throw new DataAccessException("排列顺序不能为空");
            }
            int cnt = SqlQueryParser.Update(@"UPDATE T_VE_DB_VIP_COLUM A
                 SET  A.COLUM_ORDER_NO    = @COLUM_ORDER_NO,
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE
               WHERE A.VIP_COLUM_ID = @VIP_COLUM_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                 , dicParam,
            tran, "COLUM_ORDER_NO", "USER_ID", "VIP_COLUM_ID", "UPDATE_CONTROL_ID");
            // Zero affected rows means the ID or UPDATE_CONTROL_ID no longer matches any row, and
            // this is raised as the same refresh error that the save method uses.
            if (cnt == 0)
            {
                throw new DataAccessException("可能数据已经被修改，请刷新后重试！");
            }

        }
    }
}
