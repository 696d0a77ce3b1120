/*
 * Extension methods for JSON. ToJson and FromJsonTo wrap DataContractJsonSerializer with UTF-8
 * text; PackageHelper uses them to cache the route table and to test whether a request
 * deserializes as AppRstContent. CanFromJsonTo turns that test into a bool. DataTable2Json builds
 * JSON by hand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace VELTALIX.APP
{
    public static class JsonHelper
    {
        #region Object To Json
        /// <summary>
        /// Object To Json
        /// </summary>
        /// <param name="item">对象</param>
        /// <returns></returns>
        public static string ToJson(this object item)
        {
            // The serializer uses the runtime type, so a subclass serializes its own members; a
            // null item throws on GetType.
            DataContractJsonSerializer ds = new DataContractJsonSerializer(item.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                ds.WriteObject(stream, item);
                StringBuilder sb = new StringBuilder();
                byte[] dataBytes = new byte[stream.Length];
                stream.Position = 0;
                // The whole stream is copied into one buffer and decoded as UTF-8.
                stream.Read(dataBytes, 0, (int)stream.Length);
                sb.Append(Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length));
                return sb.ToString();
            }
        }
        #endregion

        #region Json To DataContract Object
        /// <summary>
        /// Json To DataContract Object
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="jsonStr">Json格式 字符窜</param>
        /// <returns></returns>
        public static T FromJsonTo<T>(this string jsonStr)
        {
            DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonStr)))
            {
                // The stream overload closes the stream; the using block disposing it again is
                // harmless.
                return stream.FromJsonTo<T>();
            }
        }
        #endregion

        #region 从Stream到Object
        /// <summary>
        /// Json To DataContract Object
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="jsonStream">Json格式 字符流</param>
        /// <returns></returns>
        public static T FromJsonTo<T>(this Stream jsonStream)
        {
            DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(T));
            T result = (T)ds.ReadObject(jsonStream);
            // This closes the caller's stream, so it cannot be read again afterwards.
            jsonStream.Close();
            return result;
        }
        #endregion 从Stream到Object

        #region 能不能从string转为Object
        /// <summary>
        /// 能不能转化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static bool CanFromJsonTo<T>(this string jsonStr)
        {
            try
            {
                // The result is discarded; callers that then call FromJsonTo deserialize twice.
                // Any exception counts as false.
                jsonStr.FromJsonTo<T>();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion 能不能从string转为Object

        #region DataTable to Json
        /// <summary>
        /// Conver DataTable To Json
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string DataTable2Json(this DataTable dt)
        {
            // An empty table gives "" rather than "[]".
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            StringBuilder jsonBuilder = new StringBuilder();
            jsonBuilder.Append("[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                jsonBuilder.Append("{");
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    jsonBuilder.Append("\"");
                    jsonBuilder.Append(dt.Columns[j].ColumnName);
                    jsonBuilder.Append("\":\"");
                    // Every value is written as a JSON string, and DBNull becomes "". Only
                    // backslash and double quote are escaped. Example: a"b becomes "a\"b".
                    jsonBuilder.Append(dt.Rows[i][j].ToString().Replace("\\", "\\\\").Replace("\"", "\\\""));
                    jsonBuilder.Append("\",");
                }
                // Removes the comma after the row's last field; the Remove after the loop does the
                // same for the last row.
                jsonBuilder.Remove(jsonBuilder.Length - 1, 1);
                jsonBuilder.Append("},");
            }
            jsonBuilder.Remove(jsonBuilder.Length - 1, 1);
            jsonBuilder.Append("]");
            return jsonBuilder.ToString();
        }
        #endregion
    }
}
