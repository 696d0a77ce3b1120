// Stand-in for the CMB and ICBC bank front-end servers: the program that serves BankServer until stopped.
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace BankFrontEnd
{
    public static class Program
    {
        /// <summary>
        /// BankFrontEnd.exe [prefix] [bank book]; defaults: http://127.0.0.1:8890/ and bank.xml beside the program.
        /// The DCRM stand-in serves dcrm.xml on http://127.0.0.1:8891/dcrm/, the WeChat pay one http://127.0.0.1:8892/wxpay/.
        /// </summary>
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8890/";
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bank.xml");
            using (BankServer server = new BankServer(prefix, XElement.Load(file)))
            using (DcrmServer dcrm = new DcrmServer("http://127.0.0.1:8891/dcrm/", XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dcrm.xml"))))
            using (WxPayServer wxpay = new WxPayServer("http://127.0.0.1:8892/wxpay/"))
            {
                server.Start();
                dcrm.Start();
                wxpay.Start();
                Console.WriteLine("bank front end on " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
