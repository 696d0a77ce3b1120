/*
 * Starts the socket server on loopback port 18900 with connect, message and close callbacks. Two
 * TCP clients then connect, and each sends a UTF-8 message and reads one reply. The clients are
 * closed, and a CountdownEvent of two waits for both close callbacks before the server is stopped.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SocketServer;

namespace EVRILIO.Examples
{
    /// <summary>009: the socket server on a local port; two clients each send a message and read the server's answer.</summary>
    public static class SocketServerExample
    {
        public static void Run()
        {
            const int port = 18900;
            AnsycSocketServer server = new AnsycSocketServer(IPAddress.Loopback, port);
            CountdownEvent closed = new CountdownEvent(2);
            server.clientConnected = c => Console.WriteLine("server: client " + c.Client.RemoteEndPoint + " connected");
            server.onRecedMessage = (c, message) =>
            {
                Console.WriteLine("server: received \"" + message + "\"");
                // The count is in UTF-16 characters, not bytes. "客户一: 试驾预约" has 9 characters, so
                // the reply begins "收到 9 个字".
                byte[] answer = Encoding.UTF8.GetBytes("收到 " + message.Length + " 个字: " + message);
                c.GetStream().Write(answer, 0, answer.Length);
            };
            server.clientClosed = c => { Console.WriteLine("server: a client closed"); closed.Signal(); };
            server.StartLinsten();

            TcpClient[] clients = { Connect(port), Connect(port) };
            string[] messages = { "客户一: 试驾预约", "客户二: 保养提醒" };
            for (int k = 0; k < clients.Length; k++)
            {
                byte[] data = Encoding.UTF8.GetBytes(messages[k]);
                clients[k].GetStream().Write(data, 0, data.Length);
                byte[] buffer = new byte[4096];
                // One Read returns whatever has arrived so far, up to 4096 bytes. A longer reply
                // would need further reads to be complete.
                int n = clients[k].GetStream().Read(buffer, 0, buffer.Length);
                Console.WriteLine("client " + (k + 1) + ": answer \"" + Encoding.UTF8.GetString(buffer, 0, n) + "\"");
            }
            foreach (TcpClient client in clients)
                client.Close();
            // Waits at most 5 seconds. If fewer than two close callbacks arrive in that time, the
            // server is stopped anyway.
            closed.Wait(5000);
            server.stopServer();
            Console.WriteLine("server stopped");
        }

        static TcpClient Connect(int port)
        {
            TcpClient client = new TcpClient();
            // StartLinsten returns before its thread listens: try again until the server accepts.
            for (int i = 0; !client.Connected; i++)
            {
                // After 50 failed tries, about 5 seconds of sleeps, the when filter is false and
                // the SocketException propagates out of Connect.
                try { client.Connect(IPAddress.Loopback, port); }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
            return client;
        }
    }
}
