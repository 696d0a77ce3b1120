using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Common.TinyMsg;
using EVRILIO.Interface.Common.TinyMsg;

namespace EVRILIO.Service.TinyMsg
{
    /// <summary>短信账户设置：结果 RES_TYPE "0" 为成功，MSG 为提示，DT 为数据</summary>
    public class TinyMsgBaseUserSetService : ITinyMsgBaseUserSet
    {
        private readonly DTinyMsgBaseUserSet da = new DTinyMsgBaseUserSet();

        public IDictionary<string, object> QueryTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return da.QueryTinyMsgBaseUserSetInfo(dic); }

        public IDictionary<string, object> IsEnableOnlyOneByDlr(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = Result(1, "查询");
            result["DT"] = da.IsEnableOnlyOneByDlr(dic);
            return result;
        }

        public IDictionary<string, object> AddTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return Result(ServiceHelper.InTransaction(tran => da.AddTinyMsgBaseUserSetInfo(dic, tran)), "新增"); }
        public IDictionary<string, object> UpdateTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return Result(ServiceHelper.InTransaction(tran => da.UpdateTinyMsgBaseUserSetInfo(dic, tran)), "修改"); }
        public IDictionary<string, object> DeteleTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return Result(ServiceHelper.InTransaction(tran => da.DeteleTinyMsgBaseUserSetInfo(dic, tran)), "删除"); }

        internal static IDictionary<string, object> Result(int rows, string action)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            result["RES_TYPE"] = rows > 0 ? "0" : "1";
            result["MSG"] = rows > 0 ? action + "成功！" : action + "失败！";
            return result;
        }
    }

    /// <summary>短信充值查询</summary>
    public class TinyMsgPayCheckService : ITinyMsgPayCheck
    {
        private readonly DTinyMsgPayCheck da = new DTinyMsgPayCheck();

        public IDictionary<string, object> GetComBoxDataSource(IDictionary<string, string> dic) { return da.GetComBoxDataSource(dic); }
        public IDictionary<string, object> QueryMsgPayDataInfo(IDictionary<string, string> dic) { return da.QueryMsgPayDataInfo(dic); }
        public IDictionary<string, object> RefurbishMsgPayDataInfo(IDictionary<string, object> dic) { throw new NotSupportedException("ITinyMsgPayCheck.RefurbishMsgPayDataInfo: 005 has no data access of this purpose"); }
    }

    /// <summary>短信充值</summary>
    public class TinyMsgPayService : ITinyMsgPay
    {
        public IDictionary<string, object> LoadTinyMsgPay(IDictionary<string, string> dic) { throw new NotSupportedException("ITinyMsgPay.LoadTinyMsgPay: 005 has no data access of this purpose"); }
    }
}
