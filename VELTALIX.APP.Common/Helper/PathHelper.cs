/*
 * Finds the physical root folder that configuration files are resolved against. It uses the web
 * application path when a request context exists and the application base directory otherwise.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace VELTALIX.APP.Common.Helper
{
    /// <summary>
    /// 路径获取帮助类
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// 获取网站虚拟目录物理绝对路径
        /// </summary>
        /// <returns>网站虚拟目录物理绝对路径</returns>
        public static string GetRootPath()
        {
            string rootPath = "";
            HttpContext context = System.Web.HttpContext.Current;
            if (null != context) //取得虚拟目录路径
            {
                rootPath = context.Server.MapPath("~");
            }
            else//如果是调试页面则从当前程序域取得
            {
                rootPath = AppDomain.CurrentDomain.BaseDirectory;
                // The base directory usually ends with a backslash, which is removed to match the
                // MapPath form. Example: C:\app\ becomes C:\app.
                Regex exp = new Regex(@"\\$", RegexOptions.Compiled);
                if (exp.Match(rootPath).Success)
                {
                    rootPath = rootPath.Substring(0, rootPath.Length - 1);
                }
            }
            return rootPath;
        }
    }
}
