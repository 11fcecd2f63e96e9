/*
 * Appends a timestamped line with the title and detail to log.txt under App_Data, or under the
 * application base directory when there is no HTTP context, and silently drops any failure.
 */
using System;
using System.IO;
using System.Web;

namespace QCHAT_Code
{
    /// <summary>
    /// 错误日志，写入 App_Data/log.txt
    /// </summary>
    public class Log
    {
        public static void error(string title, string detail)
        {
            try
            {
                string path = HttpContext.Current != null ? HttpContext.Current.Server.MapPath("~/App_Data/") : AppDomain.CurrentDomain.BaseDirectory;
                Directory.CreateDirectory(path);
                File.AppendAllText(Path.Combine(path, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + title + "] " + detail + Environment.NewLine);
            }
            catch { }
        }
    }
}
