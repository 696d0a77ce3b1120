/*
 * A TCP server that accepts clients on a background thread and gives each client its own thread.
 * That thread reads bytes, decodes them as UTF-8 and reports through delegate properties.
 * StartLinsten first probes the endpoint by starting and stopping a listener, then starts it again
 * on the listen thread. Each client thread raises clientConnected, then onRecedMessage per
 * non-empty read, and clientErrored on a read failure. It then closes the client and raises
 * clientClosed. stopServer or Dispose stop the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
namespace SocketServer
{
    public class AnsycSocketServer : IDisposable
    {
        #region 字段

        private IPEndPoint ipAndPoint;
        /// <summary>
        /// Zero, the default with the two-argument constructor, means Start() with the default
        /// backlog. Any other value is passed to Start(int) as the pending-connection queue length.
        /// </summary>
        private int clientNumberLimit;
        private TcpListener listener;
        private Thread listenThread;

        #endregion 字段

        #region 实体

        public IDictionary<string, TcpClient> clientList { get; set; }

        #endregion 实体

        #region 构造函数

        public AnsycSocketServer(IPAddress ip, int point)
        {
            ipAndPoint = new IPEndPoint(ip, point);
        }

        public AnsycSocketServer(IPAddress ip, int point, int clientNumberLimit)
        {
            ipAndPoint = new IPEndPoint(ip, point);
            this.clientNumberLimit = clientNumberLimit;
        }

        #endregion 构造函数

        #region 方法

        public void StartLinsten()
        {
            listener = new TcpListener(ipAndPoint);
            // Starting and stopping at once checks that the endpoint can be bound. Any failure is
            // rethrown as a plain Exception, dropping the original exception.
            try
            {
                listener.Start();
                listener.Stop();
            }
            catch (Exception)
            {
                throw new Exception("端口已启动监听");
            }
            // The listener is started again on this thread, after the probe above has stopped it.
            listenThread = new Thread(ListenForClients);
            listenThread.Start();
        }

        private void ListenForClients()
        {
            if (clientNumberLimit == 0)
            {
                listener.Start();
            }
            else
            {
                listener.Start(clientNumberLimit);
            }
            while (true)
            {
                TcpClient client;
                try
                {
                    // This blocks until a client connects. Stopping the listener makes it throw
                    // SocketException or ObjectDisposedException, and either one ends the thread.
                    client = listener.AcceptTcpClient(); //接受到连接
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                // Client threads are not tracked, so they keep running after the listener stops.
                Thread clientThread = new Thread(HandleClientComm);
                clientThread.Start(client);
            }
        }

        private void HandleClientComm(object client)
        {
            TcpClient tcpClient = (TcpClient) client;
            // Handlers are read when each event happens, so they should be set before
            // StartLinsten.
            if (clientConnected != null)
            {
                clientConnected(tcpClient);
            }
            NetworkStream clientStream = tcpClient.GetStream();
            byte[] buffer = new byte[4096];
            Decoder decoder = new UTF8Encoding().GetDecoder(); //用了这个编码就可以在任何地方支持汉字的显示了
            while (true)
            {
                // The 100 ms pause lets bytes pile up, so one read can carry several sends.
                Thread.Sleep(100);
                int bytesRead = 0;

                try
                {
                    bytesRead = clientStream.Read(buffer, 0, 4096);
                }
                catch (Exception ex)
                {
                    if (clientErrored != null)
                    {
                        clientErrored(tcpClient, ex.Message);
                    }
                    break;
                }

                // A read of zero bytes means the remote side closed the connection.
                if (bytesRead == 0)
                {
                    //客户端断开连接
                    break; //while
                }
                // Each read is decoded as it arrives, so one sent message may span several callbacks, or
                // several may share one.
                char[] chars = new char[decoder.GetCharCount(buffer, 0, bytesRead)];
                decoder.GetChars(buffer, 0, bytesRead, chars, 0);
                if (onRecedMessage != null)
                {
                    // The decoder keeps partial multibyte sequences between reads. A three-byte
                    // character split 2+1 yields zero chars, then one, so empty results are
                    // skipped.
                    if(chars.Length>0)
                    onRecedMessage(tcpClient, new string(chars));
                }
            }
            // The client is closed before clientClosed runs, so the handler gets a closed client.
            tcpClient.Close();
            if (clientClosed != null)
            {
                clientClosed(tcpClient);
            }
        }
        /// <summary>
        /// Only the listener stops here; connected clients keep their threads.
        /// </summary>
        public void stopServer()
        {
            listener.Stop();
        }

        #endregion 方法

        #region 事件

        public receivedMessage onRecedMessage { get; set; }

        public clientConnect clientConnected { get; set; }

        public clientError clientErrored { get; set; }

        public clientClosedDelegate clientClosed { get; set; }

        #endregion 事件
        public void Dispose()
        {
            if (listener != null)
            {
                listener.Stop();
            }
            listener = null;
        }
        #region 委托
        /// <summary>
        /// Callback signatures for the four event properties above.
        /// </summary>
        public delegate void receivedMessage(TcpClient client, string message);

        public delegate void clientConnect(TcpClient client);

        public delegate void clientError(TcpClient client, string message);

        public delegate void clientClosedDelegate(TcpClient client);
        #endregion
    }
}
