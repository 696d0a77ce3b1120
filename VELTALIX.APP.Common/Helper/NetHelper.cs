/*
 * Sends synchronous HTTP requests with HttpWebRequest and returns the whole response body as a
 * UTF-8 string. HttpPost sends a form-encoded body and HttpGet appends a query string. Neither
 * catches errors, so network failures and WebException for error status codes reach the caller.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Web;

namespace VELTALIX.APP.Common.Helper
{
    public class NetHelper
    {
        #region 根据数据中心基础服务器API上传相关数据
        /// <summary>
        /// 得到及时结果
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postDataStr"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string postDataStr)
        {
            HttpWebRequest request = null;
            Uri uri = new Uri(url);
            request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";
            // The body is sent as given, so postDataStr must already be form-encoded;
            // ContentLength is set from the UTF-8 byte count, not from the character count.
            request.ContentType = "application/x-www-form-urlencoded";
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] postData = encoding.GetBytes(postDataStr);
            request.ContentLength = postData.Length;
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(postData, 0, postData.Length);
            }
            string strResult = string.Empty;
            // GetResponse throws WebException for non-success status codes, so strResult is only
            // returned for successful responses.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        strResult = reader.ReadToEnd();
                    }
                }
            }
            return strResult;
        }

        /// <summary>
        /// Http Get 请求
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="postDataStr"></param>
        /// <returns></returns>
        public static string HttpGet(string Url, string postDataStr)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url + (postDataStr == "" ? "" : "?") + postDataStr);
            request.Method = "GET";
            request.ContentType = "text/html;charset=UTF-8";

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream myResponseStream = response.GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
            string retString = myStreamReader.ReadToEnd();
            myStreamReader.Close();
            myResponseStream.Close();

            return retString;
        }

        #endregion
    }
}
