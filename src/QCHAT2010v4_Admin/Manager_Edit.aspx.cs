/*
 * Edits a promotion manager's password and host. On first load, the account name from the Mid
 * query string is used to look up its hostid, fill and preselect the host dropdown, and show the
 * account in lbaccount. On save, the account is read back from that label, the new password is
 * hashed, and one Q_Manager row is updated. The result goes out through the cookie message and a
 * redirect to reurl.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using QCHAT_Code;

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Manager_Edit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.Label lbaccount;
        protected System.Web.UI.WebControls.TextBox txtpwd;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.CustomValidator CustomValidator2;
        protected System.Web.UI.WebControls.TextBox txtrepwd;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.DropDownList dphost;
        protected System.Web.UI.WebControls.Button btnEdit;
        private MyCache _mc = new MyCache();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                // Without a non-empty Mid, nothing is loaded: the dropdown stays empty and the
                // label stays blank, so a later save has no account to match.
                if (Request.QueryString["Mid"] != null && Request.QueryString["Mid"] != "")
                {
                    string Mid = Myfuncation.Firecode(Request.QueryString["Mid"]);
                    Database myData = new Database();
                    try
                    {
                        // Any exception in this block sends the user back to Manager.aspx. This
                        // includes a hostid that does not convert to int, and a selected value
                        // with no matching dropdown item, which makes the SelectedValue assignment
                        // throw.
                        int hid = Convert.ToInt32(myData.GetExecuteScalar("select hostid from Q_Manager where account='" + SqlText(Mid) + "'"));
                        binddphost();
                        dphost.SelectedValue = hid.ToString();
                        lbaccount.Text = Mid;
                    }
                    catch
                    {
                        Response.Redirect("Manager.aspx");
                    }
                }
            }
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. A null value is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Shows hostTitel and uses hid as the value. This must run before SelectedValue is set, or
        /// there is no item to select.
        /// </summary>
        private void binddphost()
        {
            DataSet ds = GetServerSet.gethost();
            dphost.DataSource = ds.Tables[0].DefaultView;
            dphost.DataTextField = "hostTitel";
            dphost.DataValueField = "hid";
            dphost.DataBind();
            ds.Dispose();
        }
        /// <summary>
        /// Accepts passwords of 6 to 16 characters. A length of 5 fails, 6 and 16 pass, and 17
        /// fails.
        /// </summary>
        protected void CustomValidator2_ServerValidate(object source, ServerValidateEventArgs args)
        {
            int pwdLength = txtpwd.Text.Length;
            if (pwdLength > 5 && pwdLength < 17)
            { args.IsValid = true; }
            else
            {
                args.IsValid = false;
            }
        }
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // IsValid combines all the page validators, including the length check above.
            if (Page.IsValid)
            {
                Database myData = new Database();
                string account = Myfuncation.Firecode(lbaccount.Text.Trim());
                int hostid = Convert.ToInt32(dphost.SelectedValue);
                //加盐            
                string pwd = Myfuncation.Encrypt(Myfuncation.Encrypt(txtrepwd.Text.Trim(), 1) + "YOUR_SALT_HERE", 1);
                // hostid is an int, so it is concatenated directly; only the account text goes
                // through SqlText.
                if (myData.ExecuteSQL("update Q_Manager set password='" + pwd + "',hostid=" + hostid + " where account='" + SqlText(account) + "'") > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，推广经理" + account + "修改成功！正在返回…", 1d);
                    _mc.SaveCookie("reurl", "Manager.aspx", 1d);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _mc.SaveCookie("Message", "推广经理帐号修改失败，错误未知！正在返回…", 1d);
                    _mc.SaveCookie("reurl", "Manager.aspx", 1d);
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
