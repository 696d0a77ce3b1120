/*
 * Services for SMS account settings, top-up status sync and top-up payment. Account saves run in
 * one transaction that can first disable the dealer's other enabled accounts, and they report
 * through Result with RES_TYPE "0" for success. Payment creates or reuses a pending WeChat pay
 * record whose product number forms the QR code text, using the service address from
 * TinyMsgPayService.CipAddress. The sync polls that same service's orderquery endpoint for each
 * chosen record and writes the status into the bill table, one transaction per record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net;
using System.Xml.Linq;
using EVRILIO.DataAccess.Common.TinyMsg;
using EVRILIO.Interface.Common.TinyMsg;
using EVRILIO.Tools;

namespace EVRILIO.Service.TinyMsg
{
    /// <summary>短信账户设置：结果 RES_TYPE "0" 为成功，MSG 为提示，DT 为数据</summary>
    public class TinyMsgBaseUserSetService : ITinyMsgBaseUserSet
    {
        private readonly DTinyMsgBaseUserSet da = new DTinyMsgBaseUserSet();

        public IDictionary<string, object> QueryTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return da.QueryTinyMsgBaseUserSetInfo(dic); }

        public IDictionary<string, object> IsEnableOnlyOneByDlr(IDictionary<string, string> dic)
        {
            // The count is fixed at 1, so this query always reports success; the DataTable goes
            // under DT.
            IDictionary<string, object> result = Result(1, "查询");
            result["DT"] = da.IsEnableOnlyOneByDlr(dic);
            return result;
        }

        /// <summary>
        /// The transaction spans Save's optional disabling and the insert, so a failing insert also
        /// undoes the disabling.
        /// </summary>
        public IDictionary<string, object> AddTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return Result(ServiceHelper.InTransaction(tran => Save(dic, tran, da.AddTinyMsgBaseUserSetInfo)), "新增"); }
        public IDictionary<string, object> UpdateTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return Result(ServiceHelper.InTransaction(tran => Save(dic, tran, da.UpdateTinyMsgBaseUserSetInfo)), "修改"); }

        /// <summary>ISBACKALL "1"（用户已同意）：先停用本店其余启用的账号，再保存</summary>
        private int Save(IDictionary<string, string> dic, DbTransaction tran, Func<IDictionary<string, string>, DbTransaction, int> save)
        {
            // Disabling runs first, in the same transaction as the save; any ISBACKALL other than
            // "1" leaves the other accounts untouched.
            if (dic.SafeGet("ISBACKALL") == "1") da.DisableTinyMsgBaseUserSetInfo(dic, tran);
            return save(dic, tran);
        }
        public IDictionary<string, object> DeteleTinyMsgBaseUserSetInfo(IDictionary<string, string> dic) { return Result(ServiceHelper.InTransaction(tran => da.DeteleTinyMsgBaseUserSetInfo(dic, tran)), "删除"); }

        internal static IDictionary<string, object> Result(int rows, string action)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            // The codes run opposite to ServiceHelper.Flag: "0" is success and "1" is failure. The
            // message is the action word followed by the success or failure suffix.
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

        /// <summary>
        /// 同步所选待支付、支付失败的交易（Datas 的 WEI_NO）：向微信收款服务查询支付状态，已支付或失败的记入第三方账单；
        /// 仍未支付的不记。MSG_TYPE "1" 为成功，"0" 时 MSG 为原因
        /// </summary>
        public IDictionary<string, object> RefurbishMsgPayDataInfo(IDictionary<string, object> dic)
        {
            // Datas holds the selected rows (WEI_NO, BUSI_NO); Param must carry CLIENT_IP and
            // DLR_ID, which are used for every bill.
            DataTable datas = (DataTable)dic["Datas"];
            IDictionary<string, string> param = (IDictionary<string, string>)dic["Param"];
            IDictionary<string, object> result = new Dictionary<string, object>();
            string addr = TinyMsgPayService.CipAddress();
            // Nothing is queried when the service address is not configured.
            if (addr == "")
            {
                result["MSG_TYPE"] = "0";
                result["MSG"] = "未配置微信收款服务地址！";
                return result;
            }
            int booked = 0;
            foreach (DataRow row in datas.Rows)
            {
                XElement order;
                using (WebClient web = new WebClient())
                    order = XElement.Parse(web.DownloadString(addr + "orderquery?product_id=" + Uri.EscapeDataString(row["WEI_NO"].ToString())));
                string status = (string)order.Attribute("Status");
                // Status "0" means still unpaid: no bill is written and the row is not counted in
                // booked.
                if (status == "0") continue;
                IDictionary<string, string> bill = new Dictionary<string, string>();
                bill["PAY_NO"] = row["WEI_NO"].ToString();
                bill["BUSI_NO"] = row["BUSI_NO"].ToString();
                bill["WEI_ACCOUNT"] = (string)order.Attribute("Account");
                bill["FEETYPE"] = "CNY";
                bill["IP"] = param["CLIENT_IP"];
                bill["AMOUNT"] = (string)order.Attribute("Amount");
                bill["END_TIME"] = (string)order.Attribute("EndTime");
                bill["STATUS"] = status;
                bill["ATTACH_DATA"] = "";
                bill["CREATOR"] = param["DLR_ID"];
                // Each bill commits in its own transaction. A true QueryTinyMsgBookInfo leads to
                // the insert and a false one to the update, and the returned row count adds to
                // booked.
                booked += ServiceHelper.InTransaction(tran => da.QueryTinyMsgBookInfo(bill) ? da.InsertTinyMsgfBookInfo(bill, tran) : da.UpdateTinyMsgBookInfo(bill, tran));
            }
            result["MSG_TYPE"] = "1";
            // The first number counts all selected rows and the second counts the rows written.
            // For example, 3 rows where one is still unpaid and two write one row each gives 3 and
            // 2.
            result["MSG"] = string.Format("同步{0}条，{1}条状态有变化", datas.Rows.Count, booked);
            return result;
        }
    }

    /// <summary>短信充值</summary>
    public class TinyMsgPayService : ITinyMsgPay
    {
        /// <summary>微信收款服务地址前缀（T_CYVATRA_SYS_INFO 参数）：二维码为其 pay?product_id=，支付状态查询为其 orderquery?product_id=</summary>
        internal const string CipAddressCode = "SYS_CYVATRA_WXPAY_CIP_URL";

        private readonly DTinyMsgPay da = new DTinyMsgPay();

        internal static string CipAddress()
        {
            // Read afresh on each call through a new DTinyMsgPay; callers treat an empty string as
            // not configured.
            return new DTinyMsgPay().QueryCipiWebchatAddr(new Dictionary<string, string> { { "PARAMETER_CODE", CipAddressCode } });
        }

        /// <summary>
        /// 收款对象为专营店的微信公众号；业务单据已有同金额的有效待支付交易时沿用其产品号与二维码，金额不同时作废旧交易，
        /// 以 PRODUCT_ID（已用过则新号）记一笔待支付交易。已付款的单据抛出“单据已付款”
        /// </summary>
        public IDictionary<string, object> LoadTinyMsgPay(IDictionary<string, string> dic)
        {
            // The flag stays success even on the early return below; STATE "0" or "1" tells
            // whether a QR code was produced.
            IDictionary<string, object> result = ServiceHelper.Flag(true, "");
            DataTable accounts = da.QueryDlrWebCharSet(new Dictionary<string, string> { { "DLR_ID", dic["DLR_ID"] } });
            DataTable payees = new DataTable();
            payees.Columns.Add("CODE");
            payees.Columns.Add("NAME");
            // Every WeChat account of the dealer becomes a CODE/NAME payee row; the first one is
            // recorded on a new pay record.
            foreach (DataRow row in accounts.Rows) payees.Rows.Add(row["WECHATCODE"], row["WECHATNAME"]);
            result["收款对象"] = payees;
            result["PRODUCT_ID"] = dic["PRODUCT_ID"];
            result["STATE"] = "0";
            string addr = CipAddress();
            if (accounts.Rows.Count == 0 || addr == "")
            {
                // When both are missing, the missing account is reported rather than the missing
                // address.
                result["MSG"] = accounts.Rows.Count == 0 ? "本专营店未设置微信收款账户！" : "未配置微信收款服务地址！";
                return result;
            }

            DataTable records = da.QueryQRCodeRecord(dic);
            // Any record with STATUS '1' blocks a new payment for the document by throwing.
            if (records.Select("STATUS = '1'").Length > 0) throw new Exception("单据已付款");
            // MONEY is parsed as a whole number, so text like "12.50" makes long.Parse throw. A
            // record matches only with the same amount and stored QR text: an old 100 record with
            // a QR is reused for MONEY "100" but not for "200".
            DataRow[] same = records.Select("AMOUNT = " + long.Parse(dic["MONEY"]) + " AND ISNULL(JSONQRCODE, '') <> ''");
            string weiNo, qrCode;
            // Reuse writes nothing to the database: the old product number and QR text are
            // returned as they are.
            if (same.Length > 0)
            {
                weiNo = same[0]["WEI_NO"].ToString();
                qrCode = same[0]["JSONQRCODE"].ToString();
            }
            else
            {
                weiNo = dic["PRODUCT_ID"];
                // The requested PRODUCT_ID is kept unless QueryMayPayGatheringInfo reports it
                // already used for this dealer, in which case a GUID replaces it.
                if (Convert.ToInt32(da.QueryMayPayGatheringInfo(new Dictionary<string, string> { { "WEI_NO", weiNo }, { "DLR_ID", dic["DLR_ID"] } }).Rows[0][0]) > 0)
                    weiNo = EVRILIO.Tools.StringHelper.GetGUID();
                // The QR text is the service's pay URL with the escaped product number. It is also
                // stored as JSONQRCODE, so a later call with the same amount can reuse it.
                qrCode = addr + "pay?product_id=" + Uri.EscapeDataString(weiNo);
                IDictionary<string, object> record = new Dictionary<string, object>();
                record["WEI_NO"] = weiNo;
                record["BUSI_NO"] = dic["BUSI_NO"];
                record["BUSI_TYPE"] = dic["SENCE"];
                record["VIN"] = dic["VIN"];
                // BIIL_ID and SENCE are the keys the caller sends, copied into the record's own
                // column names.
                record["GATHERING_ORDER_CODE"] = dic["BIIL_ID"];
                record["DLR_ID"] = dic["DLR_ID"];
                record["DLR_CUST_NO"] = dic["DLR_CUST_NO"];
                record["DLR_WEI_ACCOUNT"] = accounts.Rows[0]["WECHATCODE"].ToString();
                record["CONTENT"] = dic["GOODS_BODY"];
                record["AMOUNT"] = dic["MONEY"];
                record["ATTACH_DATA"] = dic["ATTACH"];
                record["USER_ID"] = dic["USER_ID"];
                record["JSONQRCODE"] = qrCode;
                ServiceHelper.InTransaction(tran =>
                {
                    // Every earlier record of the document, whatever its amount, is passed to
                    // UpdateWechatPayRecord before the insert, and both commit or roll back
                    // together.
                    foreach (DataRow old in records.Rows) da.UpdateWechatPayRecord(tran, new Dictionary<string, string> { { "PRODUCT_ID", old["WEI_NO"].ToString() } });
                    return da.InsertWxpayRecord(tran, record);
                });
            }
            // The image is a 232 by 232 PNG drawn from the QR text; the control is disposed once
            // the image has been taken.
            using (C1.Win.C1BarCode.C1QRCode qr = new C1.Win.C1BarCode.C1QRCode { Width = 232, Height = 232, Text = qrCode })
                result["二维码"] = qr.GetImage(System.Drawing.Imaging.ImageFormat.Png);
            // PRODUCT_ID is overwritten with the number actually used, which can differ from the
            // one requested.
            result["PRODUCT_ID"] = weiNo;
            result["STATE"] = "1";
            return result;
        }
    }
}
