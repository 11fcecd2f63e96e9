/*
 * Thin wrappers over the current request's cookies and session, so each method dereferences
 * HttpContext.Current, and the session methods also need its session. Cookie values are
 * URL-encoded on save and decoded on read, so non-ASCII text round-trips.
 */
using System;
using System.Web;

namespace QCHAT_Code
{
    /// <summary>
    /// Cookie 与 Session 的读写
    /// </summary>
    public class MyCache
    {
        #region Cookie
        /// <summary>保存Cookie，days为0时随浏览器关闭失效，值经UrlEncode以保存中文</summary>
        public void SaveCookie(string name, string value, double days)
        {
            HttpCookie cookie = new HttpCookie(name, HttpUtility.UrlEncode(value));
            // Zero leaves Expires unset, which makes a browser-session cookie, while negative days
            // give a past date that expires it.
            if (days != 0)
                cookie.Expires = DateTime.Now.AddDays(days);
            // Set replaces a cookie of the same name already queued in this response instead of
            // adding a second one.
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        /// <summary>读取Cookie，不存在时返回null</summary>
        public string GetCookie(string name)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
            if (cookie == null || cookie.Value == null)
                return null;
            return HttpUtility.UrlDecode(cookie.Value);
        }

        /// <summary>清除Cookie</summary>
        public void ClearCookie(string name)
        {
            HttpCookie cookie = new HttpCookie(name, "");
            // A past expiry date makes the browser discard the cookie.
            cookie.Expires = DateTime.Now.AddDays(-1);
            HttpContext.Current.Response.Cookies.Set(cookie);
        }
        #endregion

        #region Session
        public void AddSession(string name, string value)
        {
            HttpContext.Current.Session[name] = value;
        }

        /// <summary>保存Session，minutes为Session的有效分钟数</summary>
        public void AddSession(string name, string value, int minutes)
        {
            HttpContext.Current.Session[name] = value;
        }

        /// <summary>读取Session，不存在时返回null</summary>
        public string GetSession(string name)
        {
            object value = HttpContext.Current.Session[name];
            // Non-string session values come back through ToString.
            return value == null ? null : value.ToString();
        }

        public void DelSession(string name)
        {
            HttpContext.Current.Session.Remove(name);
        }
        #endregion
    }
}
