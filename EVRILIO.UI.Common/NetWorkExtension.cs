/*
 * Extension methods on string move files to and from a remote server through FileTransfer. Each
 * call builds a fresh FileTransfer, copies host, path, port, user and password from an FtpConfig
 * onto it, then calls Put or Get. One overload of each takes the config from the caller, the other
 * reads it from FtpConfig.GetConfig. Every method turns any exception into a false return, so
 * callers learn only success or failure, never the cause.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Timers;
using System.Xml.Serialization;
using VELTALIX.TEC.SysBasic;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Public.Common;
using EVRILIO.UI.Common;

namespace EVRILIO.UI.Common
{
    public static class NetWorkExtension
    {
        #region "通过下载中间服务器，来下载文件"
        /// <summary>
        /// The string receiver is handed to Put unchanged; a null config throws on the first
        /// property copy, which the outer catch turns into false.
        /// </summary>
        public static bool Upload(this string Text, FtpConfig config)
        {
            try
            {
                FileTransfer file = new FileTransfer();
                file.RemoteHost = config.Host;
                file.RemotePath = config.Path;
                file.RemotePort = config.Port;
                file.RemoteUser = config.User;
                file.RemotePass = config.Password;
                // Any MkDir exception is swallowed so the Put below still runs; only setup or Put
                // errors reach the outer catch and give false.
                try
                {
                    file.MkDir(config.Path);
                }
                catch
                {
                }
                file.Put(Text);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the overload taking a config, this one makes no MkDir call, so Put relies on
        /// config.Path already existing; a failing GetConfig also yields false.
        /// </summary>
        public static bool Upload(this string Text)
        {
            try
            {
                FtpConfig config;
                config = FtpConfig.GetConfig();
                FileTransfer file = new FileTransfer();
                file.RemoteHost = config.Host;
                file.RemotePath = config.Path;
                file.RemotePort = config.Port;
                file.RemoteUser = config.User;
                file.RemotePass = config.Password;
                file.Put(Text);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static bool DownloadFile(this string remotingFileName, string localFileName, string localFilePath)
        {
            try
            {
                FtpConfig config;
                config = FtpConfig.GetConfig();
                FileTransfer file = new FileTransfer();
                file.RemoteHost = config.Host;
                file.RemotePath = config.Path;
                file.RemotePort = config.Port;
                file.RemoteUser = config.User;
                file.RemotePass = config.Password;
                // localFileName and localFilePath together decide where the file lands, as in
                // the overload taking a config.
                file.Get(remotingFileName, localFileName, localFilePath);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// A null config fails on the first property copy and is reported as false, like any Get
        /// error.
        /// </summary>
        public static bool DownloadFile(this string remotingFileName, string localFileName, string localFilePath,
            FtpConfig config)
        {
            try
            {
                FileTransfer file = new FileTransfer();
                file.RemoteHost = config.Host;
                file.RemotePath = config.Path;
                file.RemotePort = config.Port;
                file.RemoteUser = config.User;
                file.RemotePass = config.Password;
                file.Get(remotingFileName, localFileName, localFilePath);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion
    }
}
