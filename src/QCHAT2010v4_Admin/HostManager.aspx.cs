/*
 * Lists sub-site administrators with their sub-site titles in a Repeater, ordered by aid. Each
 * row's buttons pass the aid as CommandName. Edit forwards that aid to HostManager_Edit.aspx, and
 * delete removes the account. The delete result is reported through MyCache cookies and
 * reurl.aspx, which returns to this page's URL.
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
    public class HostManager : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;

        private MyCache _mc = new MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                Database mydb = new Database();
                // The inner join on hid = hostid drops any admin whose hostid matches no
                // Q_Host_Class row.
                string sql = "select A.hid,A.hostTitel,B.aid,B.account from Q_Host_Class A,Q_Admin_info B where A.hid=B.hostid order by B.aid asc";
                DataSet myds = mydb.GetDataSet(sql);
                Repeater1.DataSource = myds.Tables[0].DefaultView;
                Repeater1.DataBind();
                myds.Clear();
                myds.Dispose();
            }
        }

        protected void edit_Click(object sender, CommandEventArgs e)
        {
            string Asid = System.Convert.ToString(e.CommandName);
            Response.Redirect("HostManager_Edit.aspx?Aid=" + Asid);
        }

        protected void del_Click(object sender, CommandEventArgs e)
        {
            string Asid = System.Convert.ToString(e.CommandName);
            // Only accounts with type above 1 can be deleted. A main admin matches no row, so the
            // zero count leads to the refusal message.
            string sql = "delete from Q_Admin_info where aid=" + Asid + " and type>1";
            Database mydb = new Database();
            if (mydb.ExecuteSQL(sql) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，副管理员帐号删除成功！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _mc.SaveCookie("Message", "对不起，分站主管理员无法删除，请从服务端高级管理中删除相应分站！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

    }
}
