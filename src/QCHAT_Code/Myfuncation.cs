/*
 * Static helpers shared by the admin pages. They strip characters from input bound for SQL or
 * HTML, hash passwords, write an alert-and-back script, and count whole days between dates.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;

namespace QCHAT_Code
{
    /// <summary>
    /// 公用函数：输入过滤、加密、提示
    /// </summary>
    public class Myfuncation
    {
        public enum DateInterval { Day }

        /// <summary>过滤拼入SQL与页面的输入：去掉 ' " &lt; &gt; ; 与 --</summary>
        public static string Firecode(string text)
        {
            // Null input yields an empty string, not null.
            if (text == null)
                return "";
            // Dash runs go first, so "a--b" becomes "ab". A single dash survives, as in
            // "2001-05-01".
            text = Regex.Replace(text, "-{2,}", "");
            return Regex.Replace(text, "['\"<>;]", "");
        }

        /// <summary>过滤富文本内容：保留HTML，去掉脚本元素、标签里的事件属性与脚本网址，单引号转义</summary>
        public static string Firebody(string html)
        {
            if (html == null)
                return "";
            // The second alternative also removes a lone opening script tag that has no closing
            // tag.
            html = Regex.Replace(html, @"<script[^>]*>[\s\S]*?</script\s*>|<script[^>]*>", "", RegexOptions.IgnoreCase);
            // Each opening tag is matched with its quoted values intact, and only inside that tag
            // are on… attributes and their values removed. For example, <img src=x onerror=go()>
            // becomes <img src=x >. Text between tags is not touched.
            html = Regex.Replace(html, @"<\w(?:[^>""']|""[^""]*""|'[^']*')*>", tag => Regex.Replace(tag.Value, @"(?<=[\s/""'])on\w+\s*=\s*(?:""[^""]*""|'[^']*'|[^\s>]*)|(?:java|vb)script\s*:", "", RegexOptions.IgnoreCase));
            // Quote doubling comes last so the result fits inside a '...' SQL literal.
            return html.Replace("'", "''");
        }

        /// <summary>加密，type为1时是MD5</summary>
        public static string Encrypt(string text, int type)
        {
            // Type 1 selects MD5 and any other value selects SHA1. The hash comes back as
            // uppercase hex.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(text, type == 1 ? "MD5" : "SHA1");
        }

        /// <summary>帐号只能由字母、数字与下划线组成</summary>
        public static bool IsValidPWD(string text)
        {
            // An empty string fails, because + needs at least one character.
            return text != null && Regex.IsMatch(text, "^[A-Za-z0-9_]+$");
        }

        /// <summary>弹出提示并返回上一页</summary>
        public static void AlertBack(string message)
        {
            HttpContext.Current.Response.Write("<script>alert('" + message + "');history.back();</script>");
            // Response.End stops the page right after the script, so code after a call to this
            // method does not run.
            HttpContext.Current.Response.End();
        }

        /// <summary>两个日期相差的整天数</summary>
        public static long DateDiff(DateInterval interval, DateTime from, DateTime to)
        {
            // Time of day is dropped first, so 23:59 on one day to 00:01 on the next counts as 1.
            // An earlier "to" date gives a negative count.
            return (long)(to.Date - from.Date).TotalDays;
        }
    }
}
