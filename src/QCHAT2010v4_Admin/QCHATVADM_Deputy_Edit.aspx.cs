/*
 * Lets an admin view and edit one Q_Union record chosen by the Uid query value. The first load
 * fills labels and text boxes from that row. Each button then changes one part of it, keyed by the
 * uid shown in lbuid: status with cps and isManager, the password, or the bank fields; another
 * button deletes the record. Every path through Page_Load and the handlers runs Admin_dn.aspx
 * first. Each result writes a Message cookie, sets reurl to Deputy.aspx only if no reurl is set
 * yet, and redirects to reurl.aspx. The handlers rely on lbuid and lbAccount carrying over the
 * values set on the first load.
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
    public class QCHATVADM_Deputy_Edit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label lbuid;
        protected System.Web.UI.WebControls.Label lbAccount;
        protected System.Web.UI.WebControls.Label lbqq;
        protected System.Web.UI.WebControls.Label lbtel;
        protected System.Web.UI.WebControls.Label lbmail;
        protected System.Web.UI.WebControls.Label lbwebname;
        protected System.Web.UI.WebControls.Label lburl;
        protected System.Web.UI.WebControls.TextBox txtbank;
        protected System.Web.UI.WebControls.TextBox txtbankcard;
        protected System.Web.UI.WebControls.TextBox txtbankname;
        protected System.Web.UI.WebControls.Label lbapy;
        protected System.Web.UI.WebControls.Label lbregtime;
        protected System.Web.UI.WebControls.Label lblasttime;
        protected System.Web.UI.WebControls.Label lbip;
        protected System.Web.UI.WebControls.Label lbsum;
        protected System.Web.UI.WebControls.Label lbunionid;
        protected System.Web.UI.WebControls.TextBox txtjlr;
        protected System.Web.UI.WebControls.TextBox txtpwd;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox txtcps;
        protected System.Web.UI.WebControls.CustomValidator CustomValidator1;
        protected System.Web.UI.WebControls.DropDownList dplist;
        protected System.Web.UI.WebControls.Button btnYes;
        protected System.Web.UI.WebControls.Button btnedit;
        protected System.Web.UI.WebControls.Button btneditbank;
        protected System.Web.UI.WebControls.Button btnDel;

        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Runs Admin_dn.aspx inside this request before the record is read; every handler
                // below repeats the call, so it also comes before each change.
                Server.Execute("Admin_dn.aspx");

                // A non-numeric Uid makes Convert.ToInt32 throw, and this method does not catch
                // it; converting to int means only a number reaches the query text.
                if (Request.QueryString["Uid"] != null && Request.QueryString["Uid"] != "")
                {
                    int Uid = Convert.ToInt32(Request.QueryString["Uid"]);

                    Database _db = new Database();
                    string strSql = "select uid,account,email,regtime,isstop,lasttime,lastip,logsum,isuid,qq,bank,bankcard,bankname,tel,Alipay,website,webDomain,cps,isManager from Q_Union where uid=" + Uid;
                    System.Data.DataSet _ds = _db.GetDataSet(strSql);
                    if (_ds.Tables[0].Rows.Count > 0)
                    {
                        lbuid.Text = _ds.Tables[0].Rows[0]["uid"].ToString();
                        lbAccount.Text = _ds.Tables[0].Rows[0]["account"].ToString();
                        lbmail.Text = _ds.Tables[0].Rows[0]["email"].ToString();
                        lbregtime.Text = _ds.Tables[0].Rows[0]["regtime"].ToString();
                        // If isstop holds a value that is not one of the list's items, setting
                        // SelectedValue throws ArgumentOutOfRangeException.
                        dplist.SelectedValue = _ds.Tables[0].Rows[0]["isstop"].ToString();
                        lblasttime.Text = _ds.Tables[0].Rows[0]["lasttime"].ToString();
                        lbip.Text = _ds.Tables[0].Rows[0]["lastip"].ToString();
                        lbsum.Text = _ds.Tables[0].Rows[0]["logsum"].ToString() + " 次";
                        lbunionid.Text = _ds.Tables[0].Rows[0]["isuid"].ToString();
                        lbqq.Text = _ds.Tables[0].Rows[0]["qq"].ToString();
                        txtbank.Text = _ds.Tables[0].Rows[0]["bank"].ToString();
                        txtbankcard.Text = _ds.Tables[0].Rows[0]["bankcard"].ToString();
                        txtbankname.Text = _ds.Tables[0].Rows[0]["bankname"].ToString();
                        lbtel.Text = _ds.Tables[0].Rows[0]["tel"].ToString();
                        lbapy.Text = _ds.Tables[0].Rows[0]["Alipay"].ToString();
                        lbwebname.Text = _ds.Tables[0].Rows[0]["website"].ToString();
                        lburl.Text = _ds.Tables[0].Rows[0]["webDomain"].ToString();
                        txtcps.Text = _ds.Tables[0].Rows[0]["cps"].ToString();
                        txtjlr.Text = _ds.Tables[0].Rows[0]["isManager"].ToString();
                    }
                    else
                    {
                        // An existing reurl is kept, so a return address set by an earlier page
                        // wins over Deputy.aspx.
                        _mc.SaveCookie("Message", "联盟帐号数据读取失败，正在返回…", 1);
                        if (_mc.GetCookie("reurl") == null)
                            _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                        Response.Redirect("reurl.aspx");
                        return;
                    }

                    // Reached only when a row was found, because the other branch redirects away.
                    _ds.Clear();
                    _ds.Dispose();
                }
                else
                {
                    _mc.SaveCookie("Message", "联盟帐号数据读取失败，正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                        _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                    Response.Redirect("reurl.aspx");
                    return;
                }
            }
        }

        /// <summary>
        /// Writes status, cps and isManager in one update; isstop and cps go into the SQL without
        /// quotes, so both must be numeric text, while isManager is quoted.
        /// </summary>
        protected void btnYes_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");

            // CustomValidator does not run its server check on an empty box unless
            // ValidateEmptyText is set, so the explicit empty test stops a blank cps from passing;
            // on failure nothing happens and the page shows again with the validator messages.
            if (Page.IsValid && txtcps.Text.Trim() != "")
            {
                Database _db = new Database();
                string strSql = "update Q_Union set isstop=" + dplist.SelectedValue + ",cps=" + QCHAT_Code.Myfuncation.Firecode(txtcps.Text.Trim()) + ",isManager='" + QCHAT_Code.Myfuncation.Firecode(txtjlr.Text.Trim()) + "' where uid=" + lbuid.Text;
                // A result above zero from ExecuteSQL is taken as success; either way the user is
                // sent to reurl.aspx with a matching message.
                if (_db.ExecuteSQL(strSql) > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，联盟帐号" + lbAccount.Text.Trim() + "修改成功！正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                        _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _mc.SaveCookie("Message", "联盟帐号" + lbAccount.Text.Trim() + "修改失败，错误未知！正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                        _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }

        /// <summary>
        /// Changes the password only when the box is not blank, using the same double Encrypt with
        /// suffix as the admin login. If the update reports zero, no message is set and the page
        /// simply shows again.
        /// </summary>
        protected void btnedit_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");

            if (txtpwd.Text.Trim() != "")
            {
                Database _db = new Database();
                string strSql = "update Q_Union set password='" + QCHAT_Code.Myfuncation.Encrypt(QCHAT_Code.Myfuncation.Encrypt(txtpwd.Text.Trim(), 1) + "PASSWORD_SALT_PLACEHOLDER", 1) + "' where uid=" + lbuid.Text;
                if (_db.ExecuteSQL(strSql) > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，联盟帐号" + lbAccount.Text.Trim() + "改密成功！正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                        _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }

        /// <summary>
        /// Deletes the record only when no Q_member_info row refers to this uid; the count check
        /// comes first, so a uid that has registered members is refused and never reaches the
        /// delete.
        /// </summary>
        protected void btnDel_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");

            Database _db = new Database();
            string strSql1 = "select count(*) from Q_member_info where uid=" + lbuid.Text;
            if (_db.GetCount(strSql1) > 0)
            {
                _mc.SaveCookie("Message", "已产生注册会员的联盟ID不允许删除，删除失败！正在返回…", 1);
                if (_mc.GetCookie("reurl") == null)
                    _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                Response.Redirect("reurl.aspx");
                return;
            }
            string strSql = "delete from Q_Union where uid=" + lbuid.Text;
            if (_db.ExecuteSQL(strSql) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，联盟帐号" + lbAccount.Text.Trim() + "删除成功！正在返回…", 1);
                if (_mc.GetCookie("reurl") == null)
                    _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _mc.SaveCookie("Message", "联盟帐号" + lbAccount.Text.Trim() + "删除失败，错误未知！正在返回…", 1);
                if (_mc.GetCookie("reurl") == null)
                    _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
        }
        /// <summary>
        /// cps must parse as a double and be no more than 0.6: "0.35" passes, "0.61" fails, and
        /// "abc" throws inside the try and fails.
        /// </summary>
        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
        {
            try
            {
                double _i = Convert.ToDouble(txtcps.Text.Trim());
                if (_i > 0.6)
                {
                    args.IsValid = false;
                }
                else
                {
                    args.IsValid = true;
                }
            }
            catch
            {
                args.IsValid = false;
            }
        }
        /// <summary>
        /// Firecode is applied to all three bank fields before the update; blank boxes are allowed
        /// and store empty text.
        /// </summary>
        protected void btneditbank_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");

            string bank = QCHAT_Code.Myfuncation.Firecode(txtbank.Text.Trim());
            string bankcard = QCHAT_Code.Myfuncation.Firecode(txtbankcard.Text.Trim());
            string bankname = QCHAT_Code.Myfuncation.Firecode(txtbankname.Text.Trim());

            // Page.IsValid gates this update as it does the status update, so an invalid validator
            // on the page blocks the bank change too.
            if (Page.IsValid)
            {
                Database _db = new Database();
                string strSql = "update Q_Union set bank='" + bank + "',bankcard='" + bankcard + "',bankname='" + bankname + "' where uid=" + lbuid.Text;
                if (_db.ExecuteSQL(strSql) > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，站长" + lbAccount.Text.Trim() + "的银行信息修改成功！正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                        _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _mc.SaveCookie("Message", "站长" + lbAccount.Text.Trim() + "的银行信息修改失败，错误未知！正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                        _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
