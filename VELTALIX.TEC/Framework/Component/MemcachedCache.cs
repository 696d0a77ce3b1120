using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace VELTALIX.TEC.Framework.Component.Cache
{
    /// <summary>
    /// A memcached client over the text protocol. The server is the appSettings value
    /// "MemcachedServer" (host:port), by default 127.0.0.1:11299. Values are kept as UTF-8 text.
    /// </summary>
    public class MemcachedCache
    {
        private static MemcachedCache _default;

        private readonly string _host;
        private readonly int _port;
        private readonly object _lock = new object();

        public MemcachedCache(string server)
        {
            string[] parts = server.Split(':');
            _host = parts[0];
            _port = parts.Length > 1 ? int.Parse(parts[1]) : 11211;
        }

        public static MemcachedCache Default
        {
            get
            {
                if (_default == null)
                    _default = new MemcachedCache(ConfigurationManager.AppSettings["MemcachedServer"] ?? "127.0.0.1:11299");
                return _default;
            }
        }

        /// <summary>The value kept under <paramref name="key"/> (null when none); setting null removes it.</summary>
        public object this[string key]
        {
            get { return Get(key); }
            set
            {
                if (value == null)
                    Send("delete " + key + "\r\n", null);
                else
                    Set(key, Convert.ToString(value));
            }
        }

        /// <summary>The server's "stats" lines (pid, uptime, curr_items, get_hits ...), by name.</summary>
        public System.Collections.Generic.IDictionary<string, string> Stats()
        {
            System.Collections.Generic.IDictionary<string, string> stats = new System.Collections.Generic.Dictionary<string, string>();
            lock (_lock)
            {
                using (TcpClient client = new TcpClient(_host, _port))
                using (NetworkStream stream = client.GetStream())
                {
                    Write(stream, "stats\r\n", null);
                    for (string line = ReadLine(stream); line.StartsWith("STAT "); line = ReadLine(stream))
                    {
                        string[] parts = line.Split(new[] { ' ' }, 3);
                        stats[parts[1]] = parts.Length > 2 ? parts[2] : string.Empty;
                    }
                }
            }
            return stats;
        }

        private void Set(string key, string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);
            string reply = Send("set " + key + " 0 0 " + data.Length + "\r\n", data);
            if (reply != "STORED")
                throw new IOException("memcached set " + key + ": " + reply);
        }

        private string Get(string key)
        {
            lock (_lock)
            {
                using (TcpClient client = new TcpClient(_host, _port))
                using (NetworkStream stream = client.GetStream())
                {
                    Write(stream, "get " + key + "\r\n", null);
                    string line = ReadLine(stream);
                    if (line == "END")
                        return null;
                    string[] header = line.Split(' ');
                    if (header.Length < 4 || header[0] != "VALUE")
                        throw new IOException("memcached get " + key + ": " + line);
                    byte[] data = new byte[int.Parse(header[3]) + 2];
                    for (int read = 0; read < data.Length; )
                    {
                        int n = stream.Read(data, read, data.Length - read);
                        if (n <= 0)
                            throw new IOException("memcached closed the connection");
                        read += n;
                    }
                    ReadLine(stream);
                    return Encoding.UTF8.GetString(data, 0, data.Length - 2);
                }
            }
        }

        private string Send(string command, byte[] data)
        {
            lock (_lock)
            {
                using (TcpClient client = new TcpClient(_host, _port))
                using (NetworkStream stream = client.GetStream())
                {
                    Write(stream, command, data);
                    return ReadLine(stream);
                }
            }
        }

        private static void Write(Stream stream, string command, byte[] data)
        {
            byte[] head = Encoding.UTF8.GetBytes(command);
            stream.Write(head, 0, head.Length);
            if (data != null)
            {
                stream.Write(data, 0, data.Length);
                stream.Write(new byte[] { 13, 10 }, 0, 2);
            }
            stream.Flush();
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                if (b == '\n')
                    break;
                if (b != '\r')
                    sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
