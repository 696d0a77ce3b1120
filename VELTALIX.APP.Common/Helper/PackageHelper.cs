/*
 * Builds and parses the JSON envelopes exchanged with clients and routed services:
 * protocolversion, encrytype, and a data section holding user, lan, servercode, isdefault,
 * devicetoken and body {functioncode, parameters}. Encrypted messages have two layers. The whole
 * data section is encrypted with SyInfoHelper.DeaultEncryKey. The body or result inside it uses
 * either that key or the per-device dynamic key cached by SyInfoHelper, chosen by isdefault. For
 * DES, only the first 8 characters of the default key are used. GetRouterUrl resolves a server
 * code to a URL from ServicesConfig.xml, caching the table in application state, and InvokeService
 * posts to that URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using VELTALIX.APP.Common.Entity;
using LitJson;
namespace VELTALIX.APP.Common.Helper
{
    /// <summary>
    /// 协议处理
    /// </summary>
    public static class PackageHelper
    {
        #region Package Operation

        #region Get AppMobileEntity

        #region 获取协议版本
        /// <summary>
        /// 获取协议版本
        /// </summary>
        /// <returns>协议版本</returns>
        public static string GetProtocolVersion()
        {
            // Every request built by CreateRequestJson carries this version.
            return "1.0";
        }
        #endregion

        #region 获取加密方式
        /// <summary>
        /// 获取加密方式
        /// </summary>
        /// <returns>加密方式</returns>
        public static string GetEncrytype()
        {
            //默认指定为AES的加密方式
            return Convert.ToInt32(EncryType.AES).ToString();
        }
        #endregion 获取加密方式
        #endregion 获取AppMobileEntity

        #region 生成请求协议
        /// <summary>
        /// 生成请求协议
        /// </summary>
        /// <returns></returns>
        public static string CreateRequestJson(string user, string dynamickey, string lan, string servercode, string functioncode,
            string parameter, bool isEncryBody = false, bool isEncryData = false)
        {
            // Three nodes: the outer envelope, the data section and the body. They are assembled
            // inside-out at the end of the method.
            JsonData jdjson = new JsonData();
            JsonData jddata = new JsonData();
            JsonData jdbody = new JsonData();

            jdjson["protocolversion"] = GetProtocolVersion();

            //不启用报文加密，字段值填为“0”；
            //选择报文加密的，对应加密方式的英文字符
            if (isEncryBody && isEncryData != false)
            {
                // encrytype is the AES code "3" only when both flags are true; any other
                // combination writes "0".
                jdjson["encrytype"] = GetEncrytype();
            }
            else
            {
                jdjson["encrytype"] = "0";
            }

            jddata["user"] = user;
            jddata["dynamickey"] = dynamickey;
            jddata["lan"] = lan;
            jddata["servercode"] = servercode;
            // Requests built here always claim the default key and send no device token.
            jddata["isdefault"] = "1";
            jddata["devicetoken"] = "";

            jdbody["functioncode"] = functioncode;
            // parameter must be JSON text; it is parsed so it nests as an object rather than a
            // quoted string. Invalid JSON throws out of this method uncaught.
            jdbody["parameters"] = JsonMapper.ToObject(parameter);

            //节数据包含内容的字符串，根据加密方式确定是否加密
            if (!isEncryBody)
            {
                jddata["body"] = jdbody;
            }
            else
            {
                // Encrypt with an empty type returns its input unchanged, so the body becomes its
                // own JSON text stored as a string value.
                jddata["body"] = SecurityHelper.Encrypt(jdbody.ToJson(), "", "");
            }

            if (!isEncryData)
            {
                jdjson["data"] = jddata;
            }
            else
            {
                // Same as for the body: the data section is stored as its JSON text in a string
                // value.
                jdjson["data"] = SecurityHelper.Encrypt(jddata.ToJson(), "", "");
            }
            return jdjson.ToJson();
        }

        #endregion

        #region 生成回复协议
        /// <summary>
        /// 生成回复协议
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="deviceToken"></param>
        /// <param name="protocolversion"></param>
        /// <param name="encryptType"></param>
        /// <param name="error"></param>
        /// <param name="errormessage"></param>
        /// <param name="result"></param>
        /// <param name="isdefault"></param>
        /// <returns></returns>
        public static string CreateRouterReponseJson(string userId, string deviceToken, string protocolversion, string encryptType, string error, string errormessage, string result, string isdefault)
        {
            // The response is assembled as raw text, so every string field goes through
            // EscapeJsonString. The inner body object is built first and wrapped afterwards.
            StringBuilder sbJsonBody = new StringBuilder();
            sbJsonBody.Append("{");
            sbJsonBody.AppendFormat("\"{0}\":{1}", "error", "\"" + EscapeJsonString(error) + "\"");
            // The field name is written as "errormassage", as in CreateRouterReponseJsonBak;
            // readers must use that spelling.
            sbJsonBody.AppendFormat(",\"{0}\":{1}", "errormassage", "\"" + EscapeJsonString(errormessage) + "\"");
            // For an empty or null result, body is an empty string and isdefault is passed through
            // unchanged.
            if (string.IsNullOrEmpty(result))
            {
                sbJsonBody.AppendFormat(",\"{0}\":{1}", "isdefault", "\"" + EscapeJsonString(isdefault) + "\"");
                sbJsonBody.AppendFormat(",\"{0}\":{1}", "body", "\"\"");
            }
            else if (!encryptType.Equals(Convert.ToInt32(EncryType.NULL).ToString()))
            {
                // The key starts as the default one. With isdefault "1" it stays so, cut to 8
                // characters for DES; otherwise the device's dynamic key is fetched from the
                // cache.
                string encryKey = SyInfoHelper.DeaultEncryKey;
                if (isdefault.Equals("1"))
                {
                    if (encryptType.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                    {
                        //默认密钥是16字节 而DES只支持8字节的密钥
                        encryKey = encryKey.Substring(0, 8);
                    }
                }
                else
                {
                    encryKey = SyInfoHelper.GetEncryKeyByUserId(userId, deviceToken);
                }
                // If no key was found, the default key is used and isdefault "1" is sent so the
                // client decrypts with it. Example: isdefault "0" with no cached device gives a
                // body encrypted with the default key and an isdefault of "1".
                if (string.IsNullOrEmpty(encryKey))
                {
                    sbJsonBody.AppendFormat(",\"{0}\":{1}", "isdefault", "\"1\"");
                    encryKey = SyInfoHelper.DeaultEncryKey;
                    if (encryptType.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                    {
                        //默认密钥是16字节 而DES只支持8字节的密钥
                        encryKey = encryKey.Substring(0, 8);
                    }
                }
                else
                {
                    sbJsonBody.AppendFormat(",\"{0}\":{1}", "isdefault", "\"" + EscapeJsonString(isdefault) + "\"");
                }
                // Ciphertext is placed between quotes without escaping.
                result = SecurityHelper.Encrypt(result, encryptType, encryKey);
                sbJsonBody.AppendFormat(",\"{0}\":{1}", "body", "\"" + result + "\"");
            }
            else
            {
                // An unencrypted result is inserted raw, so it must already be valid JSON (object,
                // array or quoted string). In this branch no isdefault field is written.
                sbJsonBody.AppendFormat(",\"{0}\":{1}", "body", result);
            }
            sbJsonBody.Append("}");

            StringBuilder sbJsonData = new StringBuilder();
            sbJsonData.Append("{");
            sbJsonData.AppendFormat("\"{0}\":{1}", "protocolversion", "\"" + EscapeJsonString(protocolversion) + "\"");
            sbJsonData.AppendFormat(",\"{0}\":{1}", "encrytype", "\"" + EscapeJsonString(encryptType) + "\"");
            // Outer layer: the whole body text is encrypted with the default key regardless of
            // isdefault. This lets the client decrypt data before it knows which key the inner
            // body needs.
            if (!encryptType.Equals(Convert.ToInt32(EncryType.NULL).ToString()))
            {
                string encryKey = SyInfoHelper.DeaultEncryKey;
                if (encryptType.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                {
                    //默认密钥是16字节 而DES只支持8字节的密钥
                    encryKey = encryKey.Substring(0, 8);
                }
                sbJsonBody = new StringBuilder(SecurityHelper.Encrypt(sbJsonBody.ToString(), encryptType, encryKey));
                sbJsonData.AppendFormat(",\"{0}\":{1}", "data", "\"" + sbJsonBody.ToString() + "\"");
            }
            else
            {
                sbJsonData.AppendFormat(",\"{0}\":{1}", "data", sbJsonBody.ToString());
            }
            sbJsonData.Append("}");
            JsonData json = JsonMapper.ToObject(sbJsonData.ToString());
            return sbJsonData.ToString();
        }

        /// <summary>
        /// Null becomes an empty string. Backslashes are doubled first, so the backslashes added
        /// for quotes, CR, LF and tab are not doubled again. Example: a"b becomes a\"b. Only these
        /// five characters are escaped.
        /// </summary>
        private static string EscapeJsonString(string value)
        {
            if (value == null) return "";
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        /// <summary>
        /// Builds the same envelope through LitJson nodes, which handle escaping. Unlike
        /// CreateRouterReponseJson, it always writes isdefault, overwrites it with "1" when falling
        /// back to the default key, and parses an unencrypted result as JSON.
        /// </summary>
        public static string CreateRouterReponseJsonBak(string userId, string deviceToken, string protocolversion, string encryptType, string error, string errormessage, string result, string isdefault)
        {
            JsonData jddata = new JsonData();
            jddata["protocolversion"] = protocolversion;
            jddata["encrytype"] = encryptType;
            JsonData jdbody = new JsonData();
            jdbody["isdefault"] = isdefault;
            jdbody["error"] = error;
            jdbody["errormassage"] = errormessage;
            //get encry-key
            if (string.IsNullOrEmpty(result))
            {
                jdbody["body"] = "";
            }
            else if (!encryptType.Equals(Convert.ToInt32(EncryType.NULL).ToString()))
            {
                string encryKey = SyInfoHelper.DeaultEncryKey;
                if (isdefault.Equals("1"))
                {
                    if (encryptType.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                    {
                        //默认密钥是16字节 而DES只支持8字节的密钥
                        encryKey = encryKey.Substring(0, 8);
                    }
                }
                else
                {
                    encryKey = SyInfoHelper.GetEncryKeyByUserId(userId, deviceToken);
                }
                if (string.IsNullOrEmpty(encryKey))
                {
                    jdbody["isdefault"] = "1";
                    encryKey = SyInfoHelper.DeaultEncryKey;
                    if (encryptType.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                    {
                        //默认密钥是16字节 而DES只支持8字节的密钥
                        encryKey = encryKey.Substring(0, 8);
                    }
                }
                result = SecurityHelper.Encrypt(result, encryptType, encryKey);
                jdbody["body"] = result;
            }
            else
            {
                // A result that is not valid JSON throws here, and nothing in this method catches
                // it.
                jdbody["body"] = JsonMapper.ToObject(result);
            }
            //encryData
            if (!encryptType.Equals(Convert.ToInt32(EncryType.NULL).ToString()))
            {
                // The outer layer again uses the default key, cut to 8 characters for DES.
                string jsondata = jdbody.ToJson();
                string encryKey = SyInfoHelper.DeaultEncryKey;
                if (encryptType.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                {
                    //默认密钥是16字节 而DES只支持8字节的密钥
                    encryKey = encryKey.Substring(0, 8);
                }
                jsondata = SecurityHelper.Encrypt(jsondata, encryptType, encryKey);
                jddata["data"] = jsondata;
            }
            else
            {
                jddata["data"] = jdbody;
            }
            //response 
            string jsonstr = jddata.ToJson();
            return jsonstr;
        }
        #endregion

        #region  获取调动目标的URL
        /// <summary>
        /// 获取调动目标的URL
        /// </summary>
        /// <param name="serverCode"></param>
        /// <returns></returns>
        public static string GetRouterUrl(string serverCode)
        {
            // Returns "" on any failure: no configuration file, bad XML, missing attribute,
            // duplicate code or unknown serverCode. The exception is logged.
            try
            {
                // The code-to-URL table is read from the file once and kept in
                // Application["ServerUrls"] as JSON text; later calls skip the file.
                if (System.Web.HttpContext.Current.Application["ServerUrls"] == null || System.Web.HttpContext.Current.Application["ServerUrls"].ToString() == "")
                {
                    string filePath = Path.Combine(PathHelper.GetRootPath(), @"Config", "ServicesConfig.xml");
                    // A missing file is only logged; Load then throws and the catch returns "".
                    if (!File.Exists(filePath))
                    {
                        LogerHelper.Error("配置文件不存在：ServicesConfig.xml。");
                    }
                    System.Xml.XmlDocument xmlDot = new System.Xml.XmlDocument();
                    xmlDot.Load(filePath);
                    System.Xml.XmlNode CacheSettingNode = xmlDot.SelectSingleNode("Servers");
                    System.Collections.Generic.IDictionary<string, string> ServerUrl = new System.Collections.Generic.Dictionary<string, string>();
                    // Every child of the root Servers element must have ServerCode and ServerUrl
                    // attributes. A duplicate ServerCode makes Add throw, so nothing is cached and
                    // the next call reads the file again.
                    foreach (System.Xml.XmlNode serverNode in CacheSettingNode.ChildNodes)
                    {
                        string strAppKey = serverNode.Attributes["ServerCode"].InnerText;
                        string strValue = serverNode.Attributes["ServerUrl"].InnerText;
                        ServerUrl.Add(strAppKey, strValue);
                    }
                    // The table is stored as text, so every call deserializes it again.
                    System.Web.HttpContext.Current.Application["ServerUrls"] = ServerUrl.ToJson();
                }
                string json = System.Web.HttpContext.Current.Application["ServerUrls"].ToString();
                System.Collections.Generic.IDictionary<string, string> entity = json.FromJsonTo<System.Collections.Generic.IDictionary<string, string>>();
                // An unknown code throws KeyNotFoundException, which the catch turns into "".
                return entity[serverCode];
            }
            catch (Exception exp)
            {
                LogerHelper.Error(exp);
                return "";
            }
        }
        #endregion

        #region 调用路由服务
        /// <summary>
        /// 调用路由服务
        /// </summary>
        /// <param name="serverCode"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string InvokeService(string serverCode, string data)
        {
            // Posts data as UTF-8 text to the URL for serverCode and returns the response body. No
            // check is made on the URL, and errors from UploadString reach the caller.
            System.Net.WebClient clientURL = new System.Net.WebClient();
            clientURL.Encoding = System.Text.Encoding.UTF8;
            string serviceUrl = PackageHelper.GetRouterUrl(serverCode);
            return clientURL.UploadString(serviceUrl, "POST", data);
        }
        #endregion

        #region  协议解析

        #region 解析请求协议
        /// <summary>
        /// 解析请求协议
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static AppRstContent ParseRequestJson(string json)
        {
            // Fast path: text that deserializes directly into AppRstContent is returned as it is.
            // That is plain JSON whose parameters is already a string. CanFromJsonTo parses once
            // and FromJsonTo parses again.
            if (json.CanFromJsonTo<AppRstContent>())
            {
                return json.FromJsonTo<AppRstContent>();
            }
            try
            {
                JsonData jdjson = JsonMapper.ToObject(json);

                // "0" means plaintext; any other code triggers the two-layer decryption below.
                string encrytype = jdjson["encrytype"].ToString();

                if (!encrytype.Equals(Convert.ToInt32(EncryType.NULL).ToString()))
                {
                    string encryKey = "";
                    // The data section is always decrypted with the default key, cut to 8
                    // characters for DES.
                    string encryKeyBegin = SyInfoHelper.DeaultEncryKey;
                    if (encrytype.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                    {
                        encryKeyBegin = encryKeyBegin.Substring(0, 8);//默认密钥是16字节 而DES只支持8字节的密钥
                    }
                    jdjson["data"] = JsonMapper.ToObject(SecurityHelper.Decrypt(jdjson["data"].ToString(), encrytype, encryKeyBegin));
                    // With isdefault "1" the body uses the same key. Otherwise the device key is
                    // looked up from user and devicetoken inside the now-decrypted data, and a
                    // missing devicetoken throws, giving null.
                    if (jdjson["data"].ContainsKey("isdefault") && jdjson["data"]["isdefault"].ToString().Equals("1"))
                    {
                        encryKey = encryKeyBegin;
                    }
                    else
                    {
                        JsonData temp = jdjson["data"]["user"];
                        string user = (temp == null ? "" : temp.ToString());
                        string DeviceToken = jdjson["data"]["devicetoken"].ToString();
                        encryKey = SyInfoHelper.GetEncryKeyByUserId(user, DeviceToken);
                    }
                    // If no device key is cached, the key is "" and the body is decrypted with it.
                    jdjson["data"]["body"] = JsonMapper.ToObject(SecurityHelper.Decrypt(jdjson["data"]["body"].ToString(), encrytype, encryKey));
                }

                // The wire parameters may be any JSON, but AppRstBody.parameters is a string. It
                // is taken out as JSON text, blanked for deserialization, then put back. Example:
                // {"id":5} ends up as the string {"id":5}.
                string param = jdjson["data"]["body"]["parameters"].ToJson();
                jdjson["data"]["body"]["parameters"] = "";
                AppRstContent appRstContent = jdjson.ToJson().FromJsonTo<AppRstContent>();
                appRstContent.data.body.parameters = param;
                return appRstContent;
            }
            catch (Exception exp)
            {
                // Every failure yields null, so callers must check the result.
                LogerHelper.Error(exp);
                return null;
            }
        }
        #endregion

        #endregion

        #region 解析请求协议在路由
        /// <summary>
        /// 解析请求协议在路由
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static AppRstContent ParseRouterRequestJson(string json)
        {
            if (json.CanFromJsonTo<AppRstContent>())
            {
                return json.FromJsonTo<AppRstContent>();
            }
            // The constructor supplies empty defaults. The body is never read or decrypted here;
            // only the envelope and the header fields of data are filled.
            AppRstContent entity = new AppRstContent();
            try
            {
                JsonData jdjson = JsonMapper.ToObject(json);
                entity.protocolversion = jdjson["protocolversion"].ToString();
                entity.encrytype = jdjson["encrytype"].ToString();
                //得到数据节加密的密钥
                if (!entity.encrytype.Equals(Convert.ToInt32(EncryType.NULL).ToString()))
                {
                    // Only the outer data layer is decrypted, with the default key.
                    string encryKeyBegin = SyInfoHelper.DeaultEncryKey;
                    if (entity.encrytype.Equals(Convert.ToInt32(EncryType.DES).ToString()))
                    {
                        encryKeyBegin = encryKeyBegin.Substring(0, 8);//默认密钥是16字节 而DES只支持8字节的密钥
                    }
                    jdjson["data"] = JsonMapper.ToObject(SecurityHelper.Decrypt(jdjson["data"].ToString(), entity.encrytype, encryKeyBegin));
                }
                // isdefault and devicetoken are optional and default to "". lan and servercode are
                // required: if either is absent an exception is thrown and the method returns
                // null.
                if (jdjson["data"].ContainsKey("isdefault"))
                {
                    entity.data.isdefault = jdjson["data"]["isdefault"].ToString();
                }
                else
                {
                    entity.data.isdefault = "";
                }
                entity.data.lan = jdjson["data"]["lan"].ToString();
                entity.data.servercode = jdjson["data"]["servercode"].ToString();
                // A missing or null user is stored as "".
                JsonData user = jdjson["data"]["user"];
                entity.data.user = (user == null ? "" : user.ToString());
                if (jdjson["data"].ContainsKey("devicetoken"))
                {
                    entity.data.devicetoken = jdjson["data"]["devicetoken"].ToString();
                }
                else
                {
                    entity.data.devicetoken = "";
                }
            }
            catch (Exception exp)
            {
                LogerHelper.Error(exp);
                return null;
            }
            return entity;
        }
        #endregion

        #endregion
    }
}
