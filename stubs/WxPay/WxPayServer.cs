// Stand-in for the WeChat pay (CIP) billing service: answers the payment state of an order, unpaid unless a test's own call set it paid.
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Linq;

namespace BankFrontEnd
{
    /// <summary>
    /// Listens on a 127.0.0.1 prefix; GET {prefix}orderquery?product_id=X answers &lt;Order ProductId Status Amount Account EndTime /&gt;,
    /// Status "0" (unpaid) for every order but those given to SetPaid (Status "1").
    /// </summary>
    public class WxPayServer : StandInServer
    {
        private readonly Dictionary<string, XElement> paid = new Dictionary<string, XElement>();

        public WxPayServer(string prefix) : base(prefix)
        {
        }

        /// <summary>
        /// Marks an order paid by a payer account with an amount in fen.
        /// </summary>
        public void SetPaid(string productId, string account, long amount)
        {
            lock (paid) paid[productId] = new XElement("Order", new XAttribute("ProductId", productId), new XAttribute("Status", "1"),
                new XAttribute("Amount", amount), new XAttribute("Account", account), new XAttribute("EndTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        protected override string Reply(HttpListenerContext ctx)
        {
            string productId = ctx.Request.QueryString["product_id"];
            XElement order;
            if (!ctx.Request.Url.AbsolutePath.EndsWith("/orderquery") || string.IsNullOrEmpty(productId))
            {
                ctx.Response.StatusCode = 400;
                order = new XElement("Error", "orderquery?product_id= expected");
            }
            else
            {
                lock (paid)
                    if (!paid.TryGetValue(productId, out order)) order = new XElement("Order", new XAttribute("ProductId", productId), new XAttribute("Status", "0"));
            }
            return order.ToString(SaveOptions.DisableFormatting);
        }
    }
}
