using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace EVRILIO.Tools
{
    /// <summary>
    /// Helpers on the request dictionaries and result tables that pass between screens and data
    /// access.
    /// </summary>
    public static class ObjectExtentions
    {
        /// <summary>The value under the key; "" when the key is missing.</summary>
        public static string SafeGet(this IDictionary<string, string> dic, string key)
        {
            string value;
            return dic != null && dic.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>The value under the key; null when the key is missing.</summary>
        public static object SafeGet(this IDictionary<string, object> dic, string key)
        {
            object value;
            return dic != null && dic.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// A new dictionary with only the comma-separated <paramref name="keys"/>; a key the
        /// source lacks gets "", or is left out when <paramref name="withEmpty"/> is false.
        /// </summary>
        public static IDictionary<string, string> DicFilterToNew(this IDictionary<string, string> dic, string keys, bool withEmpty = true)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            foreach (string raw in keys.Split(','))
            {
                string key = raw.Trim();
                if (key == "")
                    continue;
                string value;
                if (dic.TryGetValue(key, out value))
                    result[key] = value;
                else if (withEmpty)
                    result[key] = "";
            }
            return result;
        }

        /// <summary>As for a text dictionary, with the values as text (null to "").</summary>
        public static IDictionary<string, string> DicFilterToNew(this IDictionary<string, object> dic, string keys, bool withEmpty = true)
        {
            return dic.ToStringDict().DicFilterToNew(keys, withEmpty);
        }

        /// <summary>A new dictionary built from the caller's one: it carries only its unique flag (the trace key of the
        /// call), and the caller adds the keys its next query or statement takes.</summary>
        public static Dictionary<string, T> DicConstruct<T>(this IDictionary<string, T> dic)
        {
            Dictionary<string, T> result = new Dictionary<string, T>();
            if (dic.ContainsKey(StaticConstant.UNIQUE_FLAG)) result[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
            return result;
        }

        /// <summary>A copy of the dictionary with every value changed to text (null to "").</summary>
        public static IDictionary<string, string> DicConstructWithChange(this IDictionary<string, object> dic)
        {
            return dic.ToStringDict();
        }

        /// <summary>The dictionary with every value as text (null to "").</summary>
        public static IDictionary<string, string> ToStringDict(this IDictionary<string, object> dic)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> item in dic)
                result[item.Key] = item.Value == null ? "" : item.Value.ToString();
            return result;
        }

        public static IDictionary<string, object> ToObjectDict<T>(this IDictionary<string, T> dic)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            foreach (KeyValuePair<string, T> item in dic)
                result[item.Key] = item.Value;
            return result;
        }

        /// <summary>The row's columns as text (NULL to "").</summary>
        public static IDictionary<string, string> ToDict(this DataRow row)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            foreach (DataColumn column in row.Table.Columns)
                result[column.ColumnName] = row[column] == DBNull.Value ? "" : row[column].ToString();
            return result;
        }

        /// <summary>Writes the entries of <paramref name="other"/> over <paramref name="dic"/> and returns it.</summary>
        public static IDictionary<string, string> Merge(this IDictionary<string, string> dic, IDictionary<string, string> other)
        {
            foreach (KeyValuePair<string, string> item in other)
                dic[item.Key] = item.Value;
            return dic;
        }

        public static IDictionary<string, string> Merge(this IDictionary<string, string> dic, IDictionary<string, object> other)
        {
            return dic.Merge(other.ToStringDict());
        }

        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static bool ContainsColumn(this DataRow row, string columnName)
        {
            return row.Table.Columns.Contains(columnName);
        }

        /// <summary>The rows of the table in the order of <paramref name="sort"/> (a DataView sort, e.g. "A DESC, B").</summary>
        public static DataTable Sort(this DataTable dt, string sort)
        {
            DataView view = dt.DefaultView;
            view.Sort = sort;
            return view.ToTable();
        }

        /// <summary>The length of the text in bytes of the GB2312 code page (two for a Chinese character).</summary>
        public static int GetByteLength(string text)
        {
            return Encoding.GetEncoding("gb2312").GetByteCount(text ?? "");
        }

        /// <summary>Adds a copy of the row to the table, by the columns both have.</summary>
        public static void CopyTo(this DataRow row, DataTable table)
        {
            DataRow copy = table.NewRow();
            foreach (DataColumn column in row.Table.Columns)
            {
                if (table.Columns.Contains(column.ColumnName))
                    copy[column.ColumnName] = row[column];
            }
            table.Rows.Add(copy);
        }
    }
}
