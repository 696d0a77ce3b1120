using System;
using System.IO;
using System.Net;

namespace EVRILIO.Tools
{
    /// <summary>
    /// An FTP client for one folder (<c>remotePath</c>) of a server: makes sub-folders, uploads
    /// and downloads files. Transfers report failure as false; MakeDir throws the server's error.
    /// </summary>
    public class FtpWeb
    {
        private readonly string ftpUri;
        private readonly string ftpUser;
        private readonly string ftpPassword;

        public FtpWeb(string ftpServer, string remotePath, string userId, string password)
        {
            string path = (remotePath ?? "").Trim('/');
            ftpUri = "ftp://" + ftpServer + "/" + (path == "" ? "" : path + "/");
            ftpUser = userId;
            ftpPassword = password;
        }

        private FtpWebRequest Request(string name, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpUri + name);
            request.Method = method;
            request.Credentials = new NetworkCredential(ftpUser, ftpPassword);
            request.UseBinary = true;
            request.KeepAlive = false;
            return request;
        }

        /// <summary>Makes the folder <paramref name="dirName"/> in this folder.</summary>
        public void MakeDir(string dirName)
        {
            Request(dirName, WebRequestMethods.Ftp.MakeDirectory).GetResponse().Close();
        }

        /// <summary>Uploads the local file under its own name.</summary>
        public bool Upload(string localFile)
        {
            return Upload(localFile, Path.GetFileName(localFile));
        }

        /// <summary>Uploads the local file as <paramref name="remoteName"/>.</summary>
        public bool Upload(string localFile, string remoteName)
        {
            try
            {
                FtpWebRequest request = Request(remoteName, WebRequestMethods.Ftp.UploadFile);
                using (Stream target = request.GetRequestStream())
                using (FileStream source = File.OpenRead(localFile))
                {
                    source.CopyTo(target);
                }
                request.GetResponse().Close();
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>Downloads <paramref name="remoteName"/> into the local folder as <paramref name="localName"/>.</summary>
        public bool Download(string localDir, string localName, string remoteName)
        {
            try
            {
                using (WebResponse response = Request(remoteName, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream source = response.GetResponseStream())
                using (FileStream target = File.Create(Path.Combine(localDir, localName)))
                {
                    source.CopyTo(target);
                }
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
