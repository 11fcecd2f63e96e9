/*
 * Edits a Q_GirlManager account chosen by the Mid query value, matched against gid. The first load
 * runs the admin check, reads account and hostid, shows the account in lbaccount and preselects
 * that host in dphost. When no row matches, it goes back to GirlManager.aspx. btnEdit_Click writes
 * a new password, encrypted the same double way as on the add page, plus the chosen host. It finds
 * the row by the account text in lbaccount, not by gid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Admin {
    public class QCHATVADM_GirlManager_Edit : System.Web.UI.Page {
        protected HtmlForm Form1;
        protected Label lbaccount;
        protected TextBox txtpwd;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected CustomValidator CustomValidator2;
        protected TextBox txtrepwd;
        protected CompareValidator CompareValidator1;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected DropDownList dphost;
        protected Button btnEdit;
        MyCache _mc = new MyCache();
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                Server.Execute("Admin_dn.aspx");
                // Without Mid nothing is loaded and the form renders empty; no redirect happens.
                if (Request.QueryString["Mid"] != null && Request.QueryString["Mid"] != "") {
                    string theid = Myfuncation.Firecode(Request.QueryString["Mid"]);
                    Database db = new Database();
                    string sql = "select account,hostid from Q_GirlManager where gid=" + theid;
                    DataSet ds = db.GetDataSet(sql);
                    // An unknown gid yields an empty account, which sends the request to the else
                    // branch below.
                    string acc = ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0]["account"].ToString() : "";
                    int fzid = ds.Tables[0].Rows.Count > 0 ? Convert.ToInt32(ds.Tables[0].Rows[0]["hostid"]) : 0;
                    if (acc != null && acc != "") {
                        lbaccount.Text = acc;
                        binddphost();
                        // The list is bound first so the stored hostid can be matched against its
                        // loaded items.
                        dphost.SelectedValue = fzid.ToString();
                    } else {
                        Response.Redirect("GirlManager.aspx");
                    }
                }
            }
        }
        private void binddphost() {
            DataSet ds = GetServerSet.gethost();
            dphost.DataSource = ds.Tables[0].DefaultView;
            dphost.DataTextField = "hostTitel";
            dphost.DataValueField = "hid";
            dphost.DataBind();
            ds.Dispose();
        }
        protected void CustomValidator2_ServerValidate(object source, ServerValidateEventArgs args) {
            // Accepts 6 to 16 characters: 5 fails, 17 fails.
            if (txtpwd.Text.Length > 5 && txtpwd.Text.Length < 17) {
                args.IsValid = true;
            } else {
                args.IsValid = false;
            }
        }
        protected void btnEdit_Click(object sender, EventArgs e) {
            if (Page.IsValid) {
                Database db = new Database();
                // The label text set on the first load is reused here, so the update targets the
                // account that was shown.
                string lbacc = Myfuncation.Firecode(lbaccount.Text.Trim());
                string pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(txtrepwd.Text.Trim(), 1) + "YOUR_PASSWORD_SALT", 1);
                // Every row with that account is updated, and any count above zero is treated as
                // success.
                if (db.ExecuteSQL("update Q_GirlManager set password='" + pwd + "',hostid=" + Convert.ToInt32(dphost.SelectedValue) + " where account='" + lbacc + "'") > 0) {
                    _mc.SaveCookie("Message", "恭喜，主播经理人" + lbacc + "修改成功！正在返回…", 1);
                    _mc.SaveCookie("reurl", "GirlManager.aspx", 1);
                    Response.Redirect("reurl.aspx");
                } else {
                    _mc.SaveCookie("Message", "主播经理人帐号修改失败，错误未知！正在返回…", 1);
                    _mc.SaveCookie("reurl", "GirlManager.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
