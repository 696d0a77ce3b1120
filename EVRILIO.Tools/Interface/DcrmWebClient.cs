/*
 * Calls the DCRM member web service over SOAP. Each method passes its arguments in order to
 * SoapHttpClientProtocol.Invoke and unpacks the returned array: the return value comes first, then
 * the out values in the order they are declared. A method throws when the service returns a fault
 * or an element of the array has another type.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace EVRILIO.Tools.Interface
{
    /// <summary>
    /// The SOAP client of the DCRM member service (points and member cards); its address is the
    /// Url the caller sets.
    /// </summary>
    [WebServiceBinding(Name = "DcrmWebServiceSoap", Namespace = "http://tempuri.org/")]
    public class DcrmWebClient : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/GetMemberInfo_DC")]
        public DataSet GetMemberInfo_DC(string VIN, string DLR_CODE, out string Error_Msg)
        {
            // VIN and DLR_CODE are sent in this order. Error_Msg is taken from results[1] and the
            // data set from results[0].
            object[] results = Invoke("GetMemberInfo_DC", new object[] { VIN, DLR_CODE });
            Error_Msg = (string)results[1];
            return (DataSet)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetMemberPointInfo_DC")]
        public DataTable GetMemberPointInfo_DC(string DLR_CODE, string IC_CARD_NO, out string Error_Msg)
        {
            object[] results = Invoke("GetMemberPointInfo_DC", new object[] { DLR_CODE, IC_CARD_NO });
            Error_Msg = (string)results[1];
            return (DataTable)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetMemberPointDetail")]
        public DataSet GetMemberPointDetail(string DLR_CODE, string IC_CARD_NO, string SCENE_CODE, string SMTYPE, string CARTYPE, out string Error_Msg)
        {
            object[] results = Invoke("GetMemberPointDetail", new object[] { DLR_CODE, IC_CARD_NO, SCENE_CODE, SMTYPE, CARTYPE });
            Error_Msg = (string)results[1];
            return (DataSet)results[0];
        }

        /// <summary>
        /// The DataTable is sent whole as the only argument. The results come back as the return
        /// code at 0, then nCount_LY at 1 and nCount at 2.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/CheckSettlement")]
        public int CheckSettlement(DataTable dt, out int nCount_LY, out int nCount)
        {
            object[] results = Invoke("CheckSettlement", new object[] { dt });
            nCount_LY = (int)results[1];
            nCount = (int)results[2];
            return (int)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/Set_Point_Detail_DC")]
        public string Set_Point_Detail_DC(DataSet ds_Balance, out string Error_Msg)
        {
            // Sends the whole data set of balances. Both the result and Error_Msg are cast to
            // string, so either can come back null without an exception.
            object[] results = Invoke("Set_Point_Detail_DC", new object[] { ds_Balance });
            Error_Msg = (string)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/Get_Point_DC")]
        public string Get_Point_DC(DataTable Balance_Tab, out string Error_Msg)
        {
            object[] results = Invoke("Get_Point_DC", new object[] { Balance_Tab });
            Error_Msg = (string)results[1];
            return (string)results[0];
        }
    }
}
