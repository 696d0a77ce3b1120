/*
 * Declares member, point, credit-card and pending-bill calls. Argument types differ by member, so
 * each caller must pass the string- or object-valued dictionary that member declares.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IMemberHelperService
    {
        IDictionary<string, object> AddCreditConsume(IDictionary<string, object> dic);
        string DES_Encrypt(IDictionary<string, string> dic);
        DataTable GetSceneInfo(IDictionary<string, string> dic);
        IDictionary<string, object> GetWaitBillInfo(IDictionary<string, string> dic);
        IDictionary<string, object> GetWsMemberPointDetail(IDictionary<string, string> dic);
        /// <summary>
        /// Get_WS_Point and DES_Encrypt return a plain string and IsMemberDLR a bool; the rest
        /// return dictionaries or a DataTable.
        /// </summary>
        string Get_WS_Point(IDictionary<string, object> dic);
        bool IsMemberDLR(IDictionary<string, string> dic);
        IDictionary<string, object> QueryMaintainGroupFlag(IDictionary<string, string> dic);
        IDictionary<string, object> QueryCreditCard(IDictionary<string, string> dic);
        IDictionary<string, object> QueryMemberInfo(IDictionary<string, string> dic);
        IDictionary<string, object> UpdateWaitBill(IDictionary<string, string> dic);
    }
}
