/*
 * Adds a Q_GirlManager account. The first load runs the admin check and fills dphost from
 * GetServerSet.gethost(), showing hostTitel and posting hid. On submit, the custom validators
 * check account length, password length, and that the account is not already stored. When the page
 * is valid, the password goes through Myfuncation.Encrypt twice and a row is inserted with isstop
 * 0 and the chosen hid. A success or failure message and a return target pointing back to this
 * page are then saved before the redirect to reurl.aspx.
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
    public class QCHATVADM_GirlManager_Add : System.Web.UI.Page {
        protected HtmlForm Form1;
        protected TextBox txtAccount;
        protected RegularExpressionValidator Regularexpressionvalidator2;
        protected CustomValidator CustomValidator1;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CustomValidator CustomValidator3;
        protected TextBox txtpwd;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected CustomValidator CustomValidator2;
        protected TextBox txtrepwd;
        protected CompareValidator CompareValidator1;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected DropDownList dphost;
        protected Button btnAdd;
        MyCache _mc = new MyCache();
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                Server.Execute("Admin_dn.aspx");
                // Binding only on the first load keeps a posted selection from being reset by a
                // rebind.
                binddphost();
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
        protected void CustomValidator3_ServerValidate(object source, ServerValidateEventArgs args) {
            Database db = new Database();
            string acc = Myfuncation.Firecode(txtAccount.Text.Trim());
            // The candidate is trimmed and passed through Firecode just as in btnAdd_Click, so it
            // is compared with the exact text that would be inserted.
            if (db.GetCount("select count(*) from Q_GirlManager where account='" + acc + "'") > 0) {
                args.IsValid = false;
            } else {
                args.IsValid = true;
            }
        }
        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args) {
            // Accepts 3 to 12 characters; length is taken before Trim, so surrounding spaces
            // count.
            if (txtAccount.Text.Length > 2 && txtAccount.Text.Length < 13) {
                args.IsValid = true;
            } else {
                args.IsValid = false;
            }
        }
        protected void CustomValidator2_ServerValidate(object source, ServerValidateEventArgs args) {
            // Accepts 6 to 16 characters: 5 fails, 16 passes, 17 fails.
            if (txtpwd.Text.Length > 5 && txtpwd.Text.Length < 17) {
                args.IsValid = true;
            } else {
                args.IsValid = false;
            }
        }
        protected void btnAdd_Click(object sender, EventArgs e) {
            // Page_Load checks the admin session only on the first load, so this postback repeats
            // the check before writing.
            Server.Execute("Admin_dn.aspx");
            if (Page.IsValid) {
                Database db = new Database();
                string acc = Myfuncation.Firecode(txtAccount.Text.Trim());
                // The inner Encrypt result has the fixed text appended and is encrypted again; the
                // input is the confirmation box txtrepwd.
                string pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(txtrepwd.Text.Trim(), 1) + "YOUR_PASSWORD_SALT", 1);
                // Convert.ToInt32 throws if dphost has no selected value, for example when gethost
                // returned no rows.
                if (db.ExecuteSQL("insert into Q_GirlManager (account,password,isstop,hostid) values ('" + acc + "','" + pwd + "',0," + Convert.ToInt32(dphost.SelectedValue) + ")") > 0) {
                    _mc.SaveCookie("Message", "恭喜，主播经理人" + acc + "添加成功！正在返回…", 1);
                    _mc.SaveCookie("reurl", "GirlManager_Add.aspx", 1);
                    Response.Redirect("reurl.aspx");
                } else {
                    _mc.SaveCookie("Message", "主播经理人帐号添加失败，错误未知！正在返回…", 1);
                    _mc.SaveCookie("reurl", "GirlManager_Add.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
