using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;

namespace EVRILIO.Tools
{
    /// <summary>
    /// Builds a statement from pieces and runs it with the values of a request dictionary. A piece
    /// added with a key is kept only when the dictionary holds a non-empty value under that key;
    /// the statement's @KEY and :KEY markers take the dictionary's values of those keys, as text.
    /// </summary>
    public class SqlQueryParser
    {
        private class Piece
        {
            public string Key;
            public string Text;
        }

        private readonly List<Piece> pieces = new List<Piece>();
        private readonly Dictionary<string, PercentSignStyle> likes = new Dictionary<string, PercentSignStyle>();

        /// <summary>A piece that is always kept.</summary>
        public SqlQueryParser Sql(string text)
        {
            return Sql(null, text);
        }

        /// <summary>A piece kept when the request has a value for <paramref name="key"/>.</summary>
        public SqlQueryParser Sql(string key, string text)
        {
            pieces.Add(new Piece { Key = key, Text = text });
            return this;
        }

        public SqlQueryParser Sql(string key, string text, DbDataType type)
        {
            return Sql(key, text);
        }

        public SqlQueryParser Condition(string key, string text)
        {
            return Sql(key, text);
        }

        public SqlQueryParser Condition(string key, string text, DbDataType type)
        {
            return Sql(key, text);
        }

        /// <summary>A LIKE piece: the value of <paramref name="key"/> gets % where <paramref name="style"/> says.</summary>
        public SqlQueryParser Like(string key, string text, PercentSignStyle style = PercentSignStyle.Both)
        {
            likes[key] = style;
            return Sql(key, text);
        }

        public void Clear()
        {
            pieces.Clear();
            likes.Clear();
        }

        public DataTable Query(IDictionary<string, string> dic, DbTransaction tran = null)
        {
            IDictionary<string, string> values = Values(dic);
            return DBVairable.QueryDataByVairableWithTrans(Build(values), values, Guid(values), tran);
        }

        public DataTable Query(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            return Query(dic.ToStringDict(), tran);
        }

        /// <summary>
        /// The page #PAGE_NO# (from 1, default 1) of #PAGE_NUM# rows (default 30): TOTAL_COUNT,
        /// TOTAL_PAGE and the rows under DT_RESULT.
        /// </summary>
        public IDictionary<string, object> QueryPage(IDictionary<string, string> dic, DbTransaction tran = null)
        {
            IDictionary<string, string> values = Values(dic);
            string sql = Build(values);
            int pageNo = values.ContainsKey(StaticConstant.PAGE_NO) && values[StaticConstant.PAGE_NO] != "" ? int.Parse(values[StaticConstant.PAGE_NO]) : 1;
            int pageNum = values.ContainsKey(StaticConstant.PAGE_NUM) && values[StaticConstant.PAGE_NUM] != "" ? int.Parse(values[StaticConstant.PAGE_NUM]) : 30;
            int total = DBVairable.QueryDataToRowCountByTrans(sql, values, Guid(values), tran);
            int startNo = (pageNo - 1) * pageNum + 1;
            int endNo = pageNo * pageNum;
            string paged = "SELECT * FROM (SELECT ROWNUM AS ROWNO, myTable.* FROM (" + sql + ") myTable WHERE ROWNUM <= " + endNo + ") pageTable WHERE ROWNO >= " + startNo;
            IDictionary<string, object> result = new Dictionary<string, object>();
            result["TOTAL_COUNT"] = total;
            result["TOTAL_PAGE"] = total % pageNum == 0 ? total / pageNum : total / pageNum + 1;
            result[StaticConstant.DT_RESULT] = DBVairable.QueryDataByVairableWithTrans(paged, values, Guid(values), tran);
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "查询成功！";
            return result;
        }

        /// <summary>The page as QueryPage gives it, with DT_TOTAL: the sums of the comma-separated <paramref name="sumFields"/> over every row.</summary>
        public IDictionary<string, object> QueryPageForTotal(IDictionary<string, string> dic, string sumFields, DbTransaction tran = null)
        {
            IDictionary<string, object> result = QueryPage(dic, tran);
            IDictionary<string, string> values = Values(dic);
            List<string> sums = new List<string>();
            foreach (string field in sumFields.Split(','))
            {
                if (field.Trim() != "")
                    sums.Add("SUM(" + field.Trim() + ") AS " + field.Trim());
            }
            result["DT_TOTAL"] = DBVairable.QueryDataByVairableWithTrans("SELECT " + string.Join(", ", sums) + " FROM (" + Build(values) + ") sumTable", values, Guid(values), tran);
            return result;
        }

        public IDictionary<string, object> QueryPage(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            return QueryPage(dic.ToStringDict(), tran);
        }

        /// <summary>Runs the built statement; the number of rows it changed.</summary>
        public int Update(IDictionary<string, string> dic, DbTransaction tran = null)
        {
            IDictionary<string, string> values = Values(dic);
            return DBVairable.UpdateDataByVairableWithTrans(Build(values), values, Guid(values), tran);
        }

        public int Update(IDictionary<string, object> dic, DbTransaction tran = null)
        {
            return Update(dic.ToStringDict(), tran);
        }

        /// <summary>
        /// Runs <paramref name="sql"/> with the values of <paramref name="keys"/> (every value of
        /// the dictionary when none are named); the number of rows it changed.
        /// </summary>
        public static int Update(string sql, IDictionary<string, string> dic, DbTransaction tran, params string[] keys)
        {
            IDictionary<string, string> values = dic;
            if (keys != null && keys.Length > 0)
            {
                values = new Dictionary<string, string>();
                foreach (string key in keys)
                    values[key] = dic.ContainsKey(key) ? dic[key] : null;
            }
            return DBVairable.UpdateDataByVairableWithTrans(sql, values, Guid(dic), tran);
        }

        public static int Update(string sql, IDictionary<string, object> dic, DbTransaction tran, params string[] keys)
        {
            return Update(sql, dic.ToStringDict(), tran, keys);
        }

        /// <summary>
        /// Calls the procedure that <paramref name="procedure"/> describes
        /// ("NAME-P1:TYPE:DIRECTION[:SIZE],...-MODE") with <paramref name="values"/> in order; the
        /// output values by parameter name.
        /// </summary>
        public static Dictionary<string, object> CallStoredProcedure(string procedure, string[] values, string guid, DbTransaction tran = null)
        {
            return DBVairable.CallStoredProcedure(procedure, values, guid, tran);
        }

        public static Dictionary<string, object> CallStoredProcedure(string procedure, object[] values, string guid, DbTransaction tran = null)
        {
            return CallStoredProcedure(procedure, System.Array.ConvertAll(values, v => v == null ? null : v.ToString()), guid, tran);
        }

        /// <summary>
        /// The text of every piece, in order. The callers add a keyed piece only when its value is given, and run the
        /// text with the same values: through the static Update, or as a copy added to the statement again.
        /// </summary>
        public override string ToString()
        {
            return string.Join(" ", pieces.ConvertAll(piece => piece.Text));
        }

        private IDictionary<string, string> Values(IDictionary<string, string> dic)
        {
            IDictionary<string, string> values = new Dictionary<string, string>(dic);
            foreach (KeyValuePair<string, PercentSignStyle> like in likes)
            {
                if (!Has(values, like.Key))
                    continue;
                string v = values[like.Key];
                switch (like.Value)
                {
                    case PercentSignStyle.Both: v = "%" + v + "%"; break;
                    case PercentSignStyle.Left: v = "%" + v; break;
                    case PercentSignStyle.Right: v = v + "%"; break;
                }
                values[like.Key] = v;
            }
            return values;
        }

        private string Build(IDictionary<string, string> values)
        {
            StringBuilder sql = new StringBuilder();
            foreach (Piece piece in pieces)
            {
                if (piece.Key == null || Has(values, piece.Key))
                    sql.Append(piece.Text).Append(' ');
            }
            // A marker that stands for a table (FROM @TABLE_NAME) can't be bound: the value, a table name, takes its place.
            return Regex.Replace(sql.ToString(), @"(?i)\b(from|join)(\s+)[:@](\w+)", m => values.ContainsKey(m.Groups[3].Value) && Regex.IsMatch(values[m.Groups[3].Value] ?? "", @"^[A-Za-z_][\w.$#]*$")
                ? m.Groups[1].Value + m.Groups[2].Value + values[m.Groups[3].Value] : m.Value);
        }

        private static bool Has(IDictionary<string, string> values, string key)
        {
            return values.ContainsKey(key) && !string.IsNullOrEmpty(values[key]);
        }

        private static string Guid(IDictionary<string, string> values)
        {
            return values.ContainsKey(StaticConstant.UNIQUE_FLAG) && values[StaticConstant.UNIQUE_FLAG] != null ? values[StaticConstant.UNIQUE_FLAG] : string.Empty;
        }
    }
}
