/*
 * The page text comes from cookies set by the page that redirected here. Navigation happens in
 * client script after a two-second delay.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace QCHAT2010v4_Admin
{
    /// <summary>
    /// 操作提示页：显示Cookie Message，再转到Cookie reurl；没有reurl时整个窗口回到登陆页
    /// </summary>
    public class QCHATVADM_reurl : System.Web.UI.Page
    {
        protected Label lbmessage;
        protected Literal ltgo;
        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            string message = _mc.GetCookie("Message");
            string reurl = _mc.GetCookie("reurl");
            if (string.IsNullOrEmpty(reurl))
            {
                // Both branches HTML-encode the cookie text before it reaches the label.
                lbmessage.Text = string.IsNullOrEmpty(message) ? "您还没有登陆或登陆已超时，正在转到登陆页…" : HttpUtility.HtmlEncode(message);
                ltgo.Text = "<script>setTimeout(function(){window.top.location.href='Login.html';},2000);</script>";
            }
            else
            {
                lbmessage.Text = HttpUtility.HtmlEncode(message);
                // JavaScriptStringEncode escapes quotes and backslashes, so the reurl value stays
                // inside the single-quoted script string.
                ltgo.Text = "<script>setTimeout(function(){window.location.href='" + HttpUtility.JavaScriptStringEncode(reurl) + "';},2000);</script>";
            }
        }
    }
}
