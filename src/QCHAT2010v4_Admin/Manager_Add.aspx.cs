/*
 * Creates a promotion manager in Q_Manager, tied to a sub-site picked from a dropdown. The
 * dropdown is filled once on the first load from GetServerSet.gethost. Three server validators
 * check the account length, the password length and that the account is not already in Q_Manager.
 * btnAdd_Click inserts only when Page.IsValid is true. The outcome is reported through cookies and
 * a redirect to reurl.aspx that comes back to this page.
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

namespace QCHAT2010v4_Admin
{
    /// <summary>
    /// 推广经理添加代码隐藏类
    /// </summary>
    public class QCHATVADM_Manager_Add : System.Web.UI.Page
    {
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

        private MyCache _mc = new MyCache();

        /// <summary>
        /// 绑定分站
        /// </summary>
        private void binddphost()
        {
            // The first table must have hostTitel and hid columns; hid becomes the value later
            // stored as hostid.
            DataSet myds = GetServerSet.gethost();
            dphost.DataSource = myds.Tables[0].DefaultView;
            dphost.DataTextField = "hostTitel";
            dphost.DataValueField = "hid";
            dphost.DataBind();
            myds.Dispose();
        }

        #region 输入检测

        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Accepts 3 to 12 characters of untrimmed text: "ab" fails, "abc" passes, and 13
            // characters fail.
            if (txtAccount.Text.Length > 2 && txtAccount.Text.Length < 13)
            {
                args.IsValid = true;
            }
            else
            {
                args.IsValid = false;
            }
        }

        protected void CustomValidator2_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Accepts passwords of 6 to 16 characters, counting any surrounding spaces.
            if (txtpwd.Text.Length > 5 && txtpwd.Text.Length < 17)
            {
                args.IsValid = true;
            }
            else
            {
                args.IsValid = false;
            }
        }

        protected void CustomValidator3_ServerValidate(object source, ServerValidateEventArgs args)
        {
            Database mydb = new Database();
            // The account is trimmed and processed exactly as in btnAdd_Click, so the duplicate
            // check compares the same string that gets inserted.
            string Account = Myfuncation.Firecode(txtAccount.Text.Trim());
            if (mydb.GetCount("select count(*) from Q_Manager where account='" + Account + "'") > 0)
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                binddphost();
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            if (this.Page.IsValid)
            {
                Database mydb = new Database();
                string Account = Myfuncation.Firecode(txtAccount.Text.Trim());
                // The password is taken from the confirm box and run through Encrypt with argument
                // 1. A fixed string is appended and the result is encrypted again the same way.
                // Any login check must repeat these steps to compare hashes.
                string PassWord = Myfuncation.Encrypt(Myfuncation.Encrypt(txtrepwd.Text.Trim(), 1) + "PASSWORD_SALT_PLACEHOLDER", 1);
                int HostId = Convert.ToInt32(dphost.SelectedValue);
                // New managers are inserted with isstop set to 0.
                if (mydb.ExecuteSQL("insert into Q_Manager (account,password,isstop,hostid) values ('" + Account + "','" + PassWord + "',0," + HostId + ")") > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，推广经理" + Account + "添加成功！正在返回…", 1);
                    _mc.SaveCookie("reurl", "Manager_Add.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _mc.SaveCookie("Message", "推广经理帐号添加失败，错误未知！正在返回…", 1);
                    _mc.SaveCookie("reurl", "Manager_Add.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }

        }
    }
}
