/*
 * Talks to one memcached server over short-lived TCP connections: each operation opens a
 * connection, writes one command, reads the reply and closes it. Store turns a value into bytes
 * and a flags number, Send handles one-line replies, and Get reads the multi-line reply of "get"
 * itself. Write and ReadLine frame the CRLF-terminated protocol for all of them, and every
 * exchange runs under the instance's lock.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace VELTALIX.TEC.Framework.Component.Cache
{
    /// <summary>
    /// A memcached client over the text protocol. The server is the appSettings value
    /// "MemcachedServer" (host:port), by default 127.0.0.1:11299. Strings are kept as UTF-8 text
    /// (flags 0), other objects (DataTables, object arrays ...) as their binary serialization (flags 1).
    /// </summary>
    public class MemcachedCache
    {
        /// <summary>
        /// This is created on the first read of Default and reused afterwards, so the configuration
        /// is read only that once.
        /// </summary>
        private static MemcachedCache _default;

        private readonly string _host;
        private readonly int _port;
        private readonly object _lock = new object();
        private const int Serialized = 1;

        /// <summary>
        /// "cache:11300" gives host "cache" and port 11300, while "cache" alone gives port 11211; a
        /// non-numeric port makes int.Parse throw.
        /// </summary>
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
                // The delete reply is not checked, so removing a missing key is silent.
                if (value == null)
                    Send("delete " + key + "\r\n", null);
                else
                    Store("set", key, value);
            }
        }

        /// <summary>Replaces the value kept under <paramref name="key"/>; false when none is kept.</summary>
        public bool Replace(string key, object value)
        {
            return Store("replace", key, value);
        }

        /// <summary>
        /// Adds <paramref name="delta"/> to the counter under the key ("incr") and returns it; a missing
        /// counter is added as <paramref name="defaultValue"/>.
        /// </summary>
        public ulong Increment(string key, ulong defaultValue, ulong delta)
        {
            // The counter must be kept as a decimal string, which Store does for strings; an error
            // reply makes ulong.Parse throw.
            string reply = Send("incr " + key + " " + delta + "\r\n", null);
            if (reply != "NOT_FOUND")
                return ulong.Parse(reply);
            // add stores only while the key is still missing; if another client created it after
            // the incr, add gives NOT_STORED and the incr is retried. A new counter returns
            // defaultValue without delta: with default 5 and delta 1 this call returns 5 and the
            // next one returns 6.
            return Store("add", key, defaultValue.ToString()) ? defaultValue : Increment(key, defaultValue, delta);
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
                    // The stat lines end with "END"; an empty line from a closed connection also
                    // stops the loop.
                    for (string line = ReadLine(stream); line.StartsWith("STAT "); line = ReadLine(stream))
                    {
                        // The line is split into at most three parts, so a value that holds spaces
                        // stays whole: "STAT pid 42" is stored as pid → "42".
                        string[] parts = line.Split(new[] { ' ' }, 3);
                        stats[parts[1]] = parts.Length > 2 ? parts[2] : string.Empty;
                    }
                }
            }
            return stats;
        }

        private bool Store(string command, string key, object value)
        {
            byte[] data;
            int flags = 0;
            if (value is string)
                data = Encoding.UTF8.GetBytes((string)value);
            else
            {
                using (MemoryStream buffer = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(buffer, value);
                    data = buffer.ToArray();
                }
                flags = Serialized;
            }
            // 0 means no expiry, and the byte count is taken after encoding. The key is written as
            // it stands, so it must hold no spaces or line breaks; for example "hi" under k sends
            // "set k 0 0 2", then hi and CRLF.
            string reply = Send(command + " " + key + " " + flags + " 0 " + data.Length + "\r\n", data);
            // NOT_STORED is the normal reply of replace on a missing key or add on an existing
            // one, so it returns false instead of throwing.
            if (reply != "STORED" && reply != "NOT_STORED")
                throw new IOException("memcached " + command + " " + key + ": " + reply);
            return reply == "STORED";
        }

        private object Get(string key)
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
                    // The two extra bytes take the CRLF after the data. For "VALUE k 0 5" seven
                    // bytes are read, and the loop repeats because Read may return fewer bytes.
                    byte[] data = new byte[int.Parse(header[3]) + 2];
                    for (int read = 0; read < data.Length; )
                    {
                        int n = stream.Read(data, read, data.Length - read);
                        if (n <= 0)
                            throw new IOException("memcached closed the connection");
                        read += n;
                    }
                    // This consumes the END line that follows the value.
                    ReadLine(stream);
                    // Any flags value other than 1 is read as UTF-8 text.
                    if (int.Parse(header[2]) == Serialized)
                        return new BinaryFormatter().Deserialize(new MemoryStream(data, 0, data.Length - 2));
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
                // The data block gets its own CRLF, because the command string already ends with
                // one.
                stream.Write(new byte[] { 13, 10 }, 0, 2);
            }
            stream.Flush();
        }

        private static string ReadLine(Stream stream)
        {
            // Reading one byte at a time takes nothing past the line, which leaves the data block
            // in the stream for Get. Each byte becomes one char, and at end of stream whatever was
            // read so far is returned.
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
