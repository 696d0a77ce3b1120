/*
 * Provides an FTP client that builds one FtpWebRequest per operation from its host, port, path and
 * credential properties, plus a reader for the FTP server's settings. Put, Get, Delete and MkDir
 * each ask Request for a URI under RemotePath, send it and close the response. These properties
 * are shared state read by every request. FtpConfig reads appSettings and falls back to defaults
 * for missing keys.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace VELTALIX.TEC.Framework.Component
{
    /// <summary>
    /// An FTP client (FtpWebRequest): puts, gets, deletes files and makes folders under
    /// RemotePath on RemoteHost:RemotePort.
    /// </summary>
    public class FileTransfer
    {
        public string RemoteHost { get; set; }
        public string RemotePath { get; set; }
        public int RemotePort { get; set; }
        public string RemoteUser { get; set; }
        public string RemotePass { get; set; }

        public FileTransfer()
        {
            // Uses the standard FTP control port when no port is given.
            RemotePort = 21;
        }

        public FileTransfer(string remoteHost, string remotePath, string remoteUser, string remotePass, int remotePort)
        {
            RemoteHost = remoteHost;
            RemotePath = remotePath;
            RemoteUser = remoteUser;
            RemotePass = remotePass;
            RemotePort = remotePort;
        }

        private FtpWebRequest Request(string name, string method)
        {
            string path = (RemotePath ?? "").Trim('/');
            string uri = "ftp://" + RemoteHost + ":" + RemotePort + "/" + path + (string.IsNullOrEmpty(name) ? "" : (path == "" ? "" : "/") + name);
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Credentials = new NetworkCredential(RemoteUser, RemotePass);
            // Binary mode sends bytes unchanged, and KeepAlive false drops the connection after
            // this single request.
            request.UseBinary = true;
            request.KeepAlive = false;
            return request;
        }

        /// <summary>Uploads the local file under its own name.</summary>
        public void Put(string localFile)
        {
            FtpWebRequest request = Request(Path.GetFileName(localFile), WebRequestMethods.Ftp.UploadFile);
            using (Stream target = request.GetRequestStream())
            using (FileStream source = File.OpenRead(localFile))
            {
                source.CopyTo(target);
            }
            // For an upload, the server's completion status only arrives with the response after
            // the request stream is closed. Server errors surface here as a WebException.
            request.GetResponse().Close();
        }

        /// <summary>Downloads the remote file into the local folder under its own name.</summary>
        public void Get(string remoteFile, string localFolder)
        {
            Get(remoteFile, Path.GetFileName(remoteFile), localFolder);
        }

        /// <summary>Downloads the remote file into the local folder as <paramref name="localFile"/>.</summary>
        public void Get(string remoteFile, string localFile, string localFolder)
        {
            // A missing local folder is created, and File.Create below overwrites any existing
            // file of the same name.
            if (!Directory.Exists(localFolder))
                Directory.CreateDirectory(localFolder);
            using (WebResponse response = Request(remoteFile, WebRequestMethods.Ftp.DownloadFile).GetResponse())
            using (Stream source = response.GetResponseStream())
            using (FileStream target = File.Create(Path.Combine(localFolder, localFile)))
            {
                source.CopyTo(target);
            }
        }

        public void Delete(string remoteFile)
        {
            // The remote file name is resolved relative to RemotePath, like every other request.
            Request(remoteFile, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
        }

        /// <summary>Makes the folder <paramref name="path"/> on the server (relative to its root).</summary>
        public void MkDir(string path)
        {
            // Blanks RemotePath so Request builds the URI from the server root. The finally block
            // restores it even when the server refuses the folder.
            string saved = RemotePath;
            RemotePath = "";
            try
            {
                Request(path.Trim('/'), WebRequestMethods.Ftp.MakeDirectory).GetResponse().Close();
            }
            finally
            {
                RemotePath = saved;
            }
        }

        /// <summary>Each request closes its own connection, so nothing stays open.</summary>
        public void DisConnect()
        {
        }
    }

    /// <summary>The FTP server of the program's settings (appSettings FtpHost, FtpPort, FtpPath, FtpUser, FtpPassword).</summary>
    public class FtpConfig
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Path { get; set; }
        public string User { get; set; }
        public string Password { get; set; }

        public static FtpConfig GetConfig()
        {
            FtpConfig config = new FtpConfig();
            config.Host = ConfigurationManager.AppSettings["FtpHost"] ?? "127.0.0.1";
            // Missing keys fall back to loopback, port 21 and empty strings. A FtpPort value that
            // is not a number makes int.Parse throw.
            config.Port = int.Parse(ConfigurationManager.AppSettings["FtpPort"] ?? "21");
            config.Path = ConfigurationManager.AppSettings["FtpPath"] ?? "";
            config.User = ConfigurationManager.AppSettings["FtpUser"] ?? "";
            config.Password = ConfigurationManager.AppSettings["FtpPassword"] ?? "";
            return config;
        }
    }
}
