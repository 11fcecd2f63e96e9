/*
 * Admin page that adds a help entry to Q_help from a title box, a rich editor and a type
 * drop-down. On a valid postback it passes the title through Firecode and the body through
 * Firebody, then inserts the row. It reports the outcome through the "Message" and "reurl" cookies
 * and a redirect to reurl.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Codefan.Controls;
using QCHAT_Code;
namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_HelpAdd : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox txttitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.DropDownList dphelp;
        protected Codefan.Controls.CodefanEditor CodefanEditor1;
        protected System.Web.UI.WebControls.Button btnAdd;
        private MyCache _mc = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
            }
        }

        protected void btnAdd_Click(object sender, System.EventArgs e)
        {
            // Page.IsValid reflects the page's validators, such as RequiredFieldValidator3.
            if (Page.IsValid == true)
            {
                string title = QCHAT_Code.Myfuncation.Firecode(txttitle.Text.Trim());
                string body = QCHAT_Code.Myfuncation.Firebody(CodefanEditor1.Text);
                string theType = dphelp.SelectedValue;

                int typeId;
                // A non-numeric selection leaves typeId at 0, so the entry is stored with type 0.
                int.TryParse(theType, out typeId);

                // If either field is empty after Firecode or Firebody, nothing is inserted and the
                // page simply posts back with no message.
                if ((title != "") && (body != ""))
                {
                    Database dc = new Database();

                    string InsertIntoSql;

                    InsertIntoSql = "insert into Q_help (htitle,hbody,htype) values ('" + title + "','" + body + "'," + typeId + ")";

                    if (dc.ExecuteSQL(InsertIntoSql) > 0)
                    {
                        _mc.SaveCookie("Message", "恭喜，帮助说明添加成功！正在返回…", 1.0);
                        // Success sets reurl to the help list, while failure sets it back to this
                        // add page.
                        _mc.SaveCookie("reurl", "HelpList.aspx", 1.0);
                        Response.Redirect("reurl.aspx");
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "对不起，帮助说明添加失败，错误未知！正在返回…", 1.0);
                        _mc.SaveCookie("reurl", "HelpAdd.aspx", 1.0);
                        Response.Redirect("reurl.aspx");
                    }
                }
            }
        }
    }
}
