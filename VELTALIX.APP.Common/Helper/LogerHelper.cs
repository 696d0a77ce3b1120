/*
 * Static wrapper over a single log4net logger named "log4net". The static constructor runs before
 * the first call and finds and loads the XML configuration. Each public method forwards a message
 * to the matching log level, with the exception attached when one is given.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;

namespace VELTALIX.APP.Common.Helper
{
    public class LogerHelper
    {
        static ILog log = null;
        /// <summary>
        /// This path is relative to the site root from PathHelper.GetRootPath; the constructor
        /// assigns it again before using it.
        /// </summary>
        static string configFile = @"Config\log4net.config";//默认配置文件上级目录
        static LogerHelper()
        {
            log = log4net.LogManager.GetLogger("log4net");
            configFile = @"Config\log4net.config";
            FileInfo fileConfig = null;
            string rootPath = PathHelper.GetRootPath();
            // Configuration is looked for under Config first; if it is absent there,
            // log4net.config directly in the root is used instead.
            if (!File.Exists(Path.Combine(rootPath, configFile)))
            {
                configFile = "log4net.config";
            }
            fileConfig = new FileInfo(System.IO.Path.Combine(rootPath, configFile));
            // ConfigureAndWatch also reloads the configuration when the file changes, so logging
            // levels can be changed without a restart.
            log4net.Config.XmlConfigurator.ConfigureAndWatch(fileConfig);
        }

        /// <summary>
        /// 警告信息
        /// </summary>
        public static void Warn(Object message, Exception ex = null)
        {
            // If the logger was not obtained, the call does nothing rather than throwing; the
            // other four methods repeat this check.
            if (null == log)
            {
                return;
            }
            if (null == ex)
            {
                log.Warn(message);
            }
            else
            {
                log.Warn(message, ex);
            }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public static void Error(Object message, Exception ex = null)
        {
            if (null == log)
            {
                return;
            }
            if (null == ex)
            {
                log.Error(message);
            }
            else
            {
                log.Error(message, ex);
            }
        }

        /// <summary>
        /// 调试信息
        /// </summary>
        public static void Debug(Object message, Exception ex = null)
        {
            if (null == log)
            {
                return;
            }
            if (null == ex)
            {
                log.Debug(message);
            }
            else
            {
                log.Debug(message, ex);
            }
        }

        /// <summary>
        /// 普通消息
        /// </summary>
        public static void Info(Object message, Exception ex = null)
        {
            if (null == log)
            {
                return;
            }
            if (null == ex)
            {
                log.Info(message);
            }
            else
            {
                log.Info(message, ex);
            }
        }

        /// <summary>
        /// 致命错误
        /// </summary>
        public static void Fatal(Object message, Exception ex = null)
        {
            if (null == log)
            {
                return;
            }
            if (null == ex)
            {
                log.Fatal(message);
            }
            else
            {
                log.Fatal(message, ex);
            }
        }


    }
}
