/*
 * Adds a number of points to one or more comma-separated member accounts and records one Q_man_buy
 * row per credited account, tagged with the admin account read from a cookie. The per-account
 * results go into the "AccountPay" session value, and the request redirects through reurl.aspx
 * back to this page. On that next first load, Page_Load shows the results once and deletes them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Recharge : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected TextBox txtaccount;
        protected TextBox txtKB;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox txtRMB;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected CheckBox cb1;
        protected Label lbmessage;
        protected Button btnPay;

        QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
   
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                // The result text is removed right after it is shown, so a later visit starts with
                // an empty message.
                if (_mc.GetSession("AccountPay") != null)
                {
                    lbmessage.Text = _mc.GetSession("AccountPay");
                    _mc.DelSession("AccountPay");
                }
                else
                {
                    lbmessage.Text = "";
                }
            }
        }

        /// <summary>
        /// True when at least one member row has exactly this manid.
        /// </summary>
        public bool IsAcc(string Acc)
        {
            Database db = new Database();
            string Sql = "select count(*) from Q_member_info where manid='" + Acc + "'";
            if (db.GetCount(Sql) > 0)
                return true;
            else
                return false;
        }

        protected void btnPay_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            if (this.Page.IsValid)
            {
                // The validators run first; Convert.ToInt32 still throws on text that is not an
                // int. A points value of 0 does nothing and shows no message.
                int balance = Convert.ToInt32(txtKB.Text.Trim());
                int money = Convert.ToInt32(txtRMB.Text.Trim());
                if (balance != 0)
                {
                    // Input made only of commas counts as empty.
                    if (txtaccount.Text.Trim().Replace(",", "") == "")
                    {
                        _mc.SaveCookie("Message", "充值失败，请填写需要充值的帐号，正在返回…", 1);
                        _mc.SaveCookie("reurl", "Recharge.aspx", 1);
                        Response.Redirect("reurl.aspx");
                    }
                    else
                    {
                        string[] stracc;
                        string accstr = "";
                        string firsttxt=QCHAT_Code.Myfuncation.Firecode(txtaccount.Text.Trim());
                        stracc = firsttxt.Split(new char[] { ',' });
                        for (int i = 0; i < stracc.Length; i++)
                        {
                            // Keeps each part that passes IsValidPWD, is non-empty and exists as a
                            // member. Duplicates are not removed, so an account listed twice is
                            // credited twice.
                            if (QCHAT_Code.Myfuncation.IsValidPWD(stracc[i]) && stracc[i] != "" && IsAcc(stracc[i]))
                            {
                                accstr = accstr + stracc[i] + "$";
                            }
                        }
                        // Each kept account is followed by "$". Adding "#" and then removing "$#"
                        // drops the last separator, and a lone "#" (nothing kept) becomes "". For
                        // example, "a,b" becomes "a$b$#" and then "a$b".
                        accstr = accstr + "#";
                        accstr = accstr.Replace("$#", "").Replace("#", "");

                        string[] uaccstr = accstr.Split(new char[] { '$' });
                        if (accstr != "" && uaccstr.Length > 0)
                        {
                            string tmpStr = "";
                            Database db = new Database();
                            // Quotes in the admin account are doubled for the SQL literal; a
                            // missing cookie gives "".
                            string adminAcc = (_mc.GetCookie("QCHATADMINCHECK1") ?? "").Replace("'", "''");
                           
                            for (int i = 0; i < uaccstr.Length; i++)
                            {
                                if (db.ExecuteSQL("update Q_member_balance set remainPoint=remainPoint+" + balance + " where manid='" + uaccstr[i] + "'") > 0)
                                {
                                    // The last column is 0 only when the checkbox is ticked and
                                    // the money amount is non-zero; otherwise it is 1.
                                    if (cb1.Checked && money != 0)
                                    {
                                        db.ExecuteSQL("insert into Q_man_buy (manid,orderby,point,paymoney,body,isstop) values ('" + uaccstr[i] + "','" + adminAcc + "'," + balance + "," + money + ",'管理员后台充值',0)");
                                    }
                                    else
                                    {
                                         db.ExecuteSQL("insert into Q_man_buy (manid,orderby,point,paymoney,body,isstop) values ('" + uaccstr[i] + "','" + adminAcc + "'," + balance + "," + money + ",'管理员后台充值',1)");
                                    }
                                    // Only accounts whose balance row was updated are listed, each
                                    // followed by an HTML line break for lbmessage.
                                    tmpStr = tmpStr + "充值成功，" + uaccstr[i] + " 充值:" + balance + "KB<br/>";
                                }
                            }
                            _mc.AddSession("AccountPay", tmpStr, 1);
                            _mc.SaveCookie("Message", "恭喜，充值成功！正在返回充值信息…", 1);
                            _mc.SaveCookie("reurl", "Recharge.aspx", 1);
                            Response.Redirect("reurl.aspx");
                        }
                        else
                        {
                            _mc.SaveCookie("Message", "充值失败，您填写的帐号不存在，正在返回…", 1);
                            _mc.SaveCookie("reurl", "Recharge.aspx", 1);
                            Response.Redirect("reurl.aspx");
                        }
                    

                    }
                }
            }
        }
    }
}
