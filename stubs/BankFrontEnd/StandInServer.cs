// Stand-in servers' common part: an HTTP listener on a 127.0.0.1 prefix that answers each request with the text its server gives.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace BankFrontEnd
{
    /// <summary>
    /// Listens on a prefix on a background thread; each request is answered by <see cref="Reply"/> in <see cref="ReplyEncoding"/>.
    /// </summary>
    public abstract class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        protected StandInServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        protected virtual Encoding ReplyEncoding { get { return Encoding.UTF8; } }

        protected virtual string ContentType { get { return "text/xml; charset=utf-8"; } }

        /// <summary>The answer to one request; a server sets the response's status code where it refuses.</summary>
        protected abstract string Reply(HttpListenerContext ctx);

        /// <summary>The request's body in <see cref="ReplyEncoding"/>.</summary>
        protected string Body(HttpListenerContext ctx)
        {
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, ReplyEncoding)) return r.ReadToEnd();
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

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                byte[] bytes = ReplyEncoding.GetBytes(Reply(ctx));
                ctx.Response.ContentType = ContentType;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }
    }
}
