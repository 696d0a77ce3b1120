/*
 * Tests AnsycSocketServer over loopback TCP. A client's message reaches onRecedMessage, and
 * closing the client fires clientClosed. A UTF-8 character split across two writes arrives whole,
 * and Dispose releases the listening port. The tests pick a port by briefly binding port 0, wire
 * the callbacks before StartLinsten, and retry connecting because listening starts on another
 * thread. The first two tests stop the server in finally.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SocketServer;
using Xunit;

namespace EVRILIO.Tests
{
    public class SocketServerTests
    {
        [Fact]
        public void AcceptsClientHandsOnMessageAndReportsClose()
        {
            // Binding port 0 lets the system choose a free port, which is read and then released
            // for the server to use.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            AnsycSocketServer server = new AnsycSocketServer(IPAddress.Loopback, port);
            string received = null;
            ManualResetEvent gotMessage = new ManualResetEvent(false), closed = new ManualResetEvent(false);
            // The callbacks run on server threads, so their results come back through
            // ManualResetEvents, and the test waits up to 5 seconds on each.
            server.onRecedMessage = (c, m) => { received = m; gotMessage.Set(); };
            server.clientClosed = c => closed.Set();
            server.StartLinsten();
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    // The server starts listening on its own thread, so the first tries may be refused.
                    for (int i = 0; !client.Connected; i++)
                    {
                        // There are at most 51 attempts, 100 ms apart. The when filter stops
                        // catching on attempt 50, so the last failure escapes and fails the test.
                        try { client.Connect(IPAddress.Loopback, port); }
                        catch (SocketException) when (i < 50) { Thread.Sleep(100); }
                    }
                    byte[] data = Encoding.UTF8.GetBytes("车辆 ok");
                    client.GetStream().Write(data, 0, data.Length);
                    Assert.True(gotMessage.WaitOne(5000));
                    Assert.Equal("车辆 ok", received);
                }
                // The close is reported after the using block has disposed the client.
                Assert.True(closed.WaitOne(5000));
            }
            finally
            {
                server.stopServer();
            }
        }

        [Fact]
        public void CharacterSplitAcrossTwoReadsArrivesWhole()
        {
            int port = FreePort();
            AnsycSocketServer server = new AnsycSocketServer(IPAddress.Loopback, port);
            StringBuilder received = new StringBuilder();
            ManualResetEvent closed = new ManualResetEvent(false);
            server.onRecedMessage = (c, m) => received.Append(m);
            server.clientClosed = c => closed.Set();
            server.StartLinsten();
            try
            {
                using (TcpClient client = Connect(port))
                {
                    // "车辆" is six bytes in UTF-8: the first read ends inside the first character.
                    byte[] data = Encoding.UTF8.GetBytes("车辆");
                    // Two bytes are sent, then a half-second pause gives them their own read, then
                    // the remaining four bytes follow.
                    client.GetStream().Write(data, 0, 2);
                    Thread.Sleep(500);
                    client.GetStream().Write(data, 2, data.Length - 2);
                    Thread.Sleep(500);
                }
                Assert.True(closed.WaitOne(5000));
                // The text is checked only after closed fires, when the parts delivered before the
                // close have been appended.
                Assert.Equal("车辆", received.ToString());
            }
            finally
            {
                server.stopServer();
            }
        }

        [Fact]
        public void DisposedServerFreesItsPort()
        {
            int port = FreePort();
            AnsycSocketServer server = new AnsycSocketServer(IPAddress.Loopback, port);
            server.StartLinsten();
            // The server listens on its own thread.
            Thread.Sleep(1000);
            // Taken is true while the server holds the port, and false once Dispose has released
            // it.
            Assert.True(Taken(port));
            server.Dispose();
            Assert.False(Taken(port));
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Treats the port as taken when binding it throws SocketException; a successful bind is
        /// stopped at once.
        /// </summary>
        private static bool Taken(int port)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, port);
            try { probe.Start(); probe.Stop(); return false; }
            catch (SocketException) { return true; }
        }

        /// <summary>
        /// Uses the same retry as the first test: 51 tries 100 ms apart, with the last failure
        /// thrown.
        /// </summary>
        private static TcpClient Connect(int port)
        {
            TcpClient client = new TcpClient();
            for (int i = 0; !client.Connected; i++)
            {
                try { client.Connect(IPAddress.Loopback, port); }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
            return client;
        }
    }
}
