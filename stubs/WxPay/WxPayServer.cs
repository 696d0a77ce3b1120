// Stand-in for the WeChat pay (CIP) billing service: answers the payment state of an order, unpaid unless a test's own call set it paid.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BankFrontEnd
{
    /// <summary>
    /// Listens on a 127.0.0.1 prefix; GET {prefix}orderquery?product_id=X answers &lt;Order ProductId Status Amount Account EndTime /&gt;,
    /// Status "0" (unpaid) for every order but those given to SetPaid (Status "1").
    /// </summary>
    public class WxPayServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, XElement> paid = new Dictionary<string, XElement>();

        public WxPayServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Marks an order paid by a payer account with an amount in fen.
        /// </summary>
        public void SetPaid(string productId, string account, long amount)
        {
            lock (paid) paid[productId] = new XElement("Order", new XAttribute("ProductId", productId), new XAttribute("Status", "1"),
                new XAttribute("Amount", amount), new XAttribute("Account", account), new XAttribute("EndTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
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
                byte[] bytes = Encoding.UTF8.GetBytes(order.ToString(SaveOptions.DisableFormatting));
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }
    }
}
