/*
 * Handles the admin login form post: it checks the submitted verification code against the one
 * held in session, then looks up the account in Q_Manager_info with the password passed through
 * Encrypt twice. On a match it builds a welcome text from the previous login, records this login,
 * stores the account in session and cookie, and sets the three frame URLs. A request without all
 * three form fields is sent to Login.html, any exception is logged and shown as an alert, and
 * postbacks skip all of this.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Default : System.Web.UI.Page
    {
        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
        /// <summary>
        /// Public, so the .aspx markup can read them; all three stay empty unless the login
        /// succeeds.
        /// </summary>
        public string urltop = "";
        public string urleft = "";
        public string urright = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Expires 0 and an absolute expiry one day in the past make the response stale at
            // once, so the browser asks again instead of reusing a page that holds a login result.
            Response.Expires = 0;
            Response.ExpiresAbsolute = DateTime.Now.AddDays(-1);
            Response.AddHeader("pragma", "no-cache");
            Response.AddHeader("cache-control", "private");
            Response.CacheControl = "no-cache";
            if (!Page.IsPostBack)
            {
                try
                {
                    // All three fields must be present, though an empty value still passes this
                    // check; if any is absent the request is redirected below.
                    if (Request.Form["LoginID"] != null && Request.Form["LoginPWD"] != null && Request.Form["LogCode"] != null)
                    {
                        string logid = QCHAT_Code.Myfuncation.Firecode(Request.Form["LoginID"]);
                        // The stored pwd is matched against Encrypt of (Encrypt of the raw
                        // password plus the fixed suffix); the Deputy_Edit page writes passwords
                        // with the same chain, so both must change together.
                        string logpwd = QCHAT_Code.Myfuncation.Encrypt(QCHAT_Code.Myfuncation.Encrypt(Request.Form["LoginPWD"], 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                        // Uppercased so the case the user typed does not matter; the session value
                        // is compared as stored, and if the session holds no code the comparison
                        // fails and the login is refused.
                        string logcode = Request.Form["LogCode"].ToUpper();
                        #region 验证
                        string CheckCode = _mc.GetSession("CheckCode");  //取session中的验证码
                        if (logcode != CheckCode)                       //验证码不对则登陆失败
                        {
                            Response.Write("<script>alert('对不起，您输入的验证码错误!');window.document.location.href='Login.html';</Script>");
                        }
                        else
                        {
                            string _s = "select account,lasttime,lastip,logsum from Q_Manager_info where account='" + logid + "' and pwd='" + logpwd + "'"; //查询数据库管理登陆帐号下是否有此ID和PWD
                            Database _db = new Database();
                            System.Data.DataSet _ds = _db.GetDataSet(_s);
                            // At least one matching row counts as a valid login.
                            if (_ds.Tables[0].Rows.Count > 0)
                            {
                                string txt = "";
                                // An empty or missing lasttime is treated as the first login.
                                if (_ds.Tables[0].Rows[0]["lasttime"] != null && _ds.Tables[0].Rows[0]["lasttime"].ToString() != "") //非第一次登陆
                                {
                                    DateTime temptime = Convert.ToDateTime(_ds.Tables[0].Rows[0]["lasttime"]);
                                    string time = temptime.ToString("M月d日 HH:mm");
                                    txt = "，上次登陆：" + time + "，登陆IP：" + _ds.Tables[0].Rows[0]["lastip"].ToString() + "，共" + _ds.Tables[0].Rows[0]["logsum"].ToString() + "次。";  //要显示的文本
                                }
                                else
                                    txt = "，这是您第一次登陆，欢迎使用本系统！";
                                // The text comes from the row read before the update below, so it
                                // reports the previous login's time, IP and count, not this one.
                                _mc.SaveCookie("txt", txt, 0);
                                _ds.Clear();
                                _ds.Dispose();
                                //更新最后登陆信息
                                _db.ExecuteSQL("update Q_Manager_info set lasttime=getdate(),lastip='" + Request.UserHostAddress + "',logsum=logsum+1 where account='" + logid + "'");
                                // Once the update above has set lasttime to the server time,
                                // stored lastip and added one to logsum, the account is kept both
                                // in session and in a cookie.
                                _mc.AddSession("QCHATADMINCHECK", logid);           //管理登陆ID保存到session
                                _mc.SaveCookie("QCHATADMINCHECK1", logid, 0);        //管理登陆ID保存到cookie
                                this.urltop = "indexTop.aspx";
                                this.urleft = "indexLeft.aspx";
                                this.urright = "Statistics.aspx";
                            }
                            else
                                Response.Write("<script>alert('对不起，您输入的帐号密码不正确!');window.document.location.href='Login.html';</Script>");
                        }
                        #endregion
                    }
                    else
                    {
                        // Passing false keeps Redirect from ending the response, so no
                        // ThreadAbortException reaches the catch below and gets logged as a login
                        // error.
                        Response.Redirect("Login.html", false);
                    }
                }
                catch (Exception ex)
                {
                    // Every failure in the steps above, including database errors, ends here with
                    // a log entry and an alert.
                    QCHAT_Code.Log.error("管理登陆", ex.ToString());
                    QCHAT_Code.Myfuncation.AlertBack("系统错误，登陆失败！");
                }
            }
        }
    }
}
