/*
 * Guards the admin pages. On a first load (not a postback) it needs Session["QCHATADMINCHECK"] to
 * exist and to equal what _mc.GetCookie returns for "QCHATADMINCHECK1". If not, it empties the
 * session, clears the QCHATADMINCHECK1, Message and reurl cookies, and redirects to reurl.aspx.
 * The other pages here run it through Server.Execute("Admin_dn.aspx"), and ProcessRequest ends the
 * whole response once such a redirect is pending.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Admin {
    public class QCHATVADM_Admin_dn : System.Web.UI.Page {
        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
        //Mono下Server.Execute吞掉了跳转的中止，验证失败时在此结束整个请求
        public override void ProcessRequest(HttpContext context) {
            base.ProcessRequest(context);
            if (context.Response.IsRequestBeingRedirected)
                context.Response.End();
        }
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                if (Session["QCHATADMINCHECK"] == null) {
                    Session.RemoveAll();
                    _mc.ClearCookie("QCHATADMINCHECK1");
                    _mc.ClearCookie("Message");
                    _mc.ClearCookie("reurl");
                    Response.Redirect("reurl.aspx");
                }
                // A null session value also lands here if the redirect above does not stop
                // execution: ToString on null throws, and the catch repeats the same cleanup.
                try {
                    if (Session["QCHATADMINCHECK"].ToString() != _mc.GetCookie("QCHATADMINCHECK1")) {
                        Session.RemoveAll();
                        _mc.ClearCookie("QCHATADMINCHECK1");
                        _mc.ClearCookie("Message");
                        _mc.ClearCookie("reurl");
                        Response.Redirect("reurl.aspx");
                    }
                } catch {
                    Session.RemoveAll();
                    _mc.ClearCookie("QCHATADMINCHECK1");
                    _mc.ClearCookie("Message");
                    _mc.ClearCookie("reurl");
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
