/*
 * Lists manager accounts together with their host titles and handles the row commands that a
 * repeater raises. A row command can toggle the login block flag, delete the account, or navigate
 * to the edit page or the member list page. Each command carries the manager's gid in CommandName.
 * Toggle and delete report their result by saving a message and a return page as cookies through
 * MyCache, then redirecting to reurl.aspx. Each handler creates its own Database instance for its
 * queries.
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
    public class QCHATVADM_GirlManager : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.Repeater Repeater1;
        /// <summary>
        /// One shared cookie helper for the page; every result path saves its cookies with 1d as
        /// the lifetime argument.
        /// </summary>
        private MyCache _mc = new MyCache();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Runs Admin_dn.aspx inline before the list is bound, so its output and effects
                // come before this page's data.
                Server.Execute("Admin_dn.aspx");
                Database myData = new Database();
                // Because this is an inner join on hostid = hid, a manager whose hostid has no
                // Q_Host_Class row is left out of the list; the newest gid comes first.
                string strSql = "select A.gid,A.account,A.regtime,A.lasttime,A.logsum,A.isstop,B.hostTitel as fz from Q_GirlManager A,Q_Host_Class B where A.hostid=B.hid order by A.gid Desc";
                DataSet ds = myData.GetDataSet(strSql);
                Repeater1.DataSource = ds.Tables[0].DefaultView;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
            }
        }
        /// <summary>
        /// Toggles isstop by reading the current value first: a returned "0" sets it to 1, and any
        /// other returned value sets it to 0. The initial strtile value is overwritten in both
        /// branches.
        /// </summary>
        protected void stop_Click(object sender, CommandEventArgs e)
        {
            string gid = System.Convert.ToString(e.CommandName);
            Database myData = new Database();
            string strSql = "select isstop from Q_GirlManager where gid=" + gid;
            string strSql1 = "";
            string strtile = "限制登陆";
            if (myData.GetExecuteScalar(strSql) == "0")
            {
                strSql1 = "update Q_GirlManager set isstop=1 where gid=" + gid;
                strtile = "限制登陆";
            }
            else
            {
                strSql1 = "update Q_GirlManager set isstop=0 where gid=" + gid;
                strtile = "取消限制登陆";
            }

            // The message and redirect happen only when the update reports at least one affected
            // row; otherwise the handler returns without setting a message or redirecting.
            if (myData.ExecuteSQL(strSql1) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，经理人" + strtile + "成功！正在返回…", 1d);
                _mc.SaveCookie("reurl", "GirlManager.aspx", 1d);
                Response.Redirect("reurl.aspx");
            }
        }
        /// <summary>
        /// Deletion is refused while any Q_girl_info row has isManager equal to this id. Each of
        /// the three outcomes (deleted, delete affected no row, refused) sends a different message
        /// to reurl.aspx.
        /// </summary>
        protected void del_Click(object sender, CommandEventArgs e)
        {
            string Mid = System.Convert.ToString(e.CommandName);
            Database myData = new Database();
            if (myData.GetCount("select count(*) from Q_girl_info where isManager=" + Mid) == 0)
            {
                string strSql = "delete from Q_GirlManager where gid=" + Mid;
                if (myData.ExecuteSQL(strSql) > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，经理人删除成功！正在返回…", 1d);
                    _mc.SaveCookie("reurl", "GirlManager.aspx", 1d);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _mc.SaveCookie("Message", "经理人帐号删除失败，错误未知！正在返回…", 1d);
                    _mc.SaveCookie("reurl", "GirlManager.aspx", 1d);
                    Response.Redirect("reurl.aspx");
                }
            }
            else
            {
                _mc.SaveCookie("Message", "经理人帐号删除失败，他已经拥有下级主播,无法删除！正在返回…", 1d);
                _mc.SaveCookie("reurl", "GirlManager.aspx", 1d);
                Response.Redirect("reurl.aspx");
            }
        }
        protected void edit_Click(object sender, CommandEventArgs e)
        {
            string gid = System.Convert.ToString(e.CommandName);
            // Saves the current URL as reurl before leaving, so the edit page has an address to
            // return to.
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1d);
            Response.Redirect("GirlManager_Edit.aspx?Mid=" + gid);
        }
        protected void girl_Click(object sender, CommandEventArgs e)
        {
            string Mid = System.Convert.ToString(e.CommandName);
            // Saves the return address in the same way as edit_Click, then opens the list filtered
            // by this manager's id.
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1d);
            Response.Redirect("GirlList.aspx?Mid=" + Mid);
        }
    }
}
