/*
 * Fetches QR-code image bytes over HTTP for printing. DownloadQRImage asks QueryQRImageAddr for an
 * image address, and QueryQRImageAddr gets it in three steps: GetJsonData posts a request to the
 * configured router, the nested JSON reply yields a URL template, and downloading that URL yields
 * a JSON document whose address field is the image location. DownloadQRAddrByte starts from an
 * already-built URL and does only the last two downloads. Both download methods return a
 * dictionary from ExecutionResult.QuerySuccess with the bytes under StaticConstant.DT_RESULT; on
 * an exception they return the dictionary from ExceptionHelper.ExceptioinManage instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System.Data;
using System.Collections;
using Microsoft.Reporting.WinForms;
using System.Net;
using System.Web;
using System.Web.Script.Serialization;
using VELTALIX.APP.Common;

namespace PrintForm
{
   public class publicFun
    {

       /// <summary>
       /// 记录日志
       /// </summary>
       /// <param name="idicParam"></param>
       /// <returns></returns>
       public int AddDBLog(IDictionary<string, string> idicParam)
       {
            
           return 1;
       } 

        /// <summary>
        /// 下载二维码图片
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
       public IDictionary<string, object> DownloadQRAddrByte(string url)
       {
           // Created before the try block so the catch can hand it to ExceptioinManage.
           IDictionary<string, object> dicReturn = new Dictionary<string, object>();
           try
           {
               string urlStr = url;
               //获取图片流
               WebClient MyWebClient = new WebClient();
               // The first request returns JSON text, not the image, and it is deserialized into
               // QRJsonResult.
               string baiduImg = MyWebClient.DownloadString(urlStr);
               JavaScriptSerializer jss = new JavaScriptSerializer();
               QRJsonResult qrJson = jss.Deserialize<QRJsonResult>(baiduImg);
               // The second request fetches the image bytes from the address found in the first
               // reply.
               byte[] myDataBuffer = MyWebClient.DownloadData(qrJson.address);
               dicReturn = ExecutionResult.QuerySuccess();
               dicReturn[StaticConstant.DT_RESULT] = myDataBuffer;
           }
           catch (Exception ex)
           {                
               dicReturn = ExceptionHelper.ExceptioinManage(ex, dicReturn);
               return dicReturn;
           }
           return dicReturn;
       }


       /// <summary>
       /// JavaScriptSerializer fills these properties from JSON fields of the same name; the
       /// address property holds the image location.
       /// </summary>
       public class QRJsonResult
       {
           public string address { get; set; }

           public string msg { get; set; }
       }



        /// <summary>
        /// 根据查询条件获取估价单打印数据
        /// </summary>
        /// <param name="dicParam">查询条件集合</param>
        /// <returns>估价单打印数据</returns>
       public IDictionary<string, object> QueryRepairPrintData(IDictionary<string, string> dicParam)
       {
           // Throws before anything else when the REPAIR_ORDER_ID value has zero length.
           if (dicParam.SafeGet("REPAIR_ORDER_ID").Length == 0)
           {
               throw new ArgumentNullException("估价单ID为空");
           }
           IDictionary<string, object> dicReturn = new Dictionary<string, object>();

           return dicReturn;
       }

        /// <summary>
        /// 下载二维码图片
        /// </summary>
        /// <param name="VIN"></param>
        /// <param name="DLR_CODE"></param>
        /// <returns></returns>
       public IDictionary<string, object> DownloadQRImage(string VIN, string DLR_CODE)
       {
           IDictionary<string, object> dicReturn = new Dictionary<string, object>();
           try
           {
               // QueryQRImageAddr returns an empty string on any failure instead of throwing, so
               // this call itself never reaches the catch block.
               string urlStr = QueryQRImageAddr(VIN, DLR_CODE);      
               //获取图片流
               WebClient MyWebClient = new WebClient();
               byte[] myDataBuffer = MyWebClient.DownloadData(urlStr);
               dicReturn = ExecutionResult.QuerySuccess();
               dicReturn[StaticConstant.DT_RESULT] = myDataBuffer;
           }
           catch (Exception ex)
           {
               dicReturn = ExceptionHelper.ExceptioinManage(ex, dicReturn);
               return dicReturn;
           }
           return dicReturn;
       }


       /// <summary>
       /// Resolves the image address for a VIN and dealer code by unwrapping the router's reply and
       /// making one more request; any exception along the way yields string.Empty.
       /// </summary>
       public string QueryQRImageAddr(string VIN, string DLR_CODE)
       {
           string urlStr = string.Empty;
           //返回结果json
           Newtonsoft.Json.Linq.JObject retObjP;
           //返回结果resultobj里的data
           Newtonsoft.Json.Linq.JObject retDataObjP;
           //返回结果data里的body
           Newtonsoft.Json.Linq.JObject retqrDataObjP;
           //返回结果json
           string str = string.Empty;
           try
           { 
               str = GetJsonData(VIN, DLR_CODE);
             // 返回结果json
              retObjP =(Newtonsoft.Json.Linq.JObject) Newtonsoft.Json.JsonConvert.DeserializeObject(str);
              //结果json里的data
               string strData = retObjP["data"].ToString();
               //结果json里的data赋值到retDataObjP
              retDataObjP = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(strData);
              //结果json里的data里的body
              string strValue = retDataObjP["body"].ToString();
              string strErrorCode = retDataObjP["error"].ToString();
              // Only error code "0000" uses the URL returned in body.result; any other code
              // switches to the fixed template below.
              if (strErrorCode == "0000")
              {
                  retqrDataObjP = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(strValue);
                  urlStr = retqrDataObjP["result"].ToString();
              }
              else
              {
                  urlStr = @"http://weixin.carmaker.example/index.php?a=CarQrc&m=qrcVin&vin={0}&shopCode={1}";
              }
              // Fills {0} with the VIN and {1} with the dealer code. For example, VIN "ABC" and
              // DLR_CODE "D01" turn the fixed template into ...vin=ABC&shopCode=D01. A returned
              // URL without placeholders passes through unchanged.
              urlStr = string.Format(urlStr,VIN,DLR_CODE);
               WebClient MyWebClient = new WebClient();
               // This response is JSON, and only its address field is returned.
               string baiduImg = MyWebClient.DownloadString(urlStr);
               JavaScriptSerializer jss = new JavaScriptSerializer();
               QRJsonResult qrJson = jss.Deserialize<QRJsonResult>(baiduImg);
              return qrJson.address;
           }
           catch {
               // Every failure, including a missing JSON key or a bad format string, collapses to
               // an empty address.
               return string.Empty ;
           }
       }

       /// <summary>
       /// 根据VIN查询URL
       /// </summary>
       /// <param name="VIN"></param>
       /// <returns></returns>
       private string GetJsonData(string VIN,string DLR_CODE)
       {
           // These fixed values fill the request envelope, and only VIN and DLR_CODE change
           // between calls.
           string enJsonStr = string.Empty,
                          //服务编码，由服务框架分配，websevice只是服务的路由
                  serviceCode = "2001",
                  //默认  1默认    0其它
                  isDefault = "1",
                  //设备唯一标识，一般为手机设备串号IMEI
                  devicetoken = enJsonStr,
                  enType = "0",
                  //协议版本，目前暂时为1.0
                  protocolVersion = "1.0",
                  //语言环境
                  lan = "zh-CN",
                  //功能代码
                  functionCode = "20011019",
           //手机端类型,目前只有android与apple，定义成字符串是为了扩充方便
                  deviceType = "1",
                  user = "";
           // The envelope nests data and then body, which carries the function code and the
           // parameters holding the VIN and dealer code.
           string tJson = @"{""protocolversion"":""" + protocolVersion + @""",  
                                            ""encrytype"":""" + enType + @""",   
                                            ""data"":{
                                                ""user"":""" + user + @""",  
                                                ""lan"":""" + lan + @""",
                                                ""servercode"":""" + serviceCode + @""",
                                                ""isdefault"":""" + isDefault + @""",
                                                ""devicetoken"":""" + devicetoken + @""", 
                                                ""body"":{
                                                    ""functioncode"":""" + functionCode + @""",
                                                    ""parameters"":{
                                                        ""devicetype"":""" + deviceType + @""",
                                                        ""devicetoken"":""" + devicetoken + @""",
                                                        ""VIN"":""" + VIN + @""",   
                                                        ""DLR_CODE"":""" + DLR_CODE + @"""

                                                    }
                                                }
                                            }
                                        }";
           // The whole JSON text is URL-encoded and sent as the single form field "json".
           tJson = HttpUtility.UrlEncode(tJson);
           WebClient client = new WebClient();
           // UTF-8 is set so the text in the JSON is encoded consistently.
           client.Encoding = System.Text.Encoding.UTF8;
           System.Collections.Specialized.NameValueCollection postValues = new System.Collections.Specialized.NameValueCollection();
           postValues.Add("json", tJson);
      
           // The router endpoint is read from the "RouterUrl" entry in the XML config, so changing
           // that entry changes where requests go.
           string out_Url = PrintHelper.GetXmlConfig("RouterUrl");
           byte[] responseData = client.UploadValues(out_Url, "POST", postValues);
           // The response bytes are decoded as UTF-8 and then URL-decoded, which gives
           // QueryQRImageAddr plain JSON text to parse.
           string string_Response = HttpUtility.UrlDecode(System.Text.Encoding.UTF8.GetString(responseData));
           return string_Response;
       }
    }
}
