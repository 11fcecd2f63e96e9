/*
 * Lists Q_Manager accounts with their host title, newest regtime first, and handles the row
 * buttons; each button passes the manager account in CommandName. stop_Click flips isstop.
 * del_Click deletes only a manager that no Q_Union row names in isManager. edit, pay and union
 * store this page's URL as reurl, then forward with the account in Mid. Outcomes are reported by
 * saving Message and reurl and redirecting to reurl.aspx.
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
    public class QCHATVADM_Manager : System.Web.UI.Page {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        private MyCache _mc = new MyCache();
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                Server.Execute("Admin_dn.aspx");
                Database db = new Database();
                // The inner join leaves out managers whose hostid has no Q_Host_Class row.
                string sql = "select A.account,A.regtime,A.lasttime,A.logsum,A.isstop,B.hostTitel as fz from Q_Manager A,Q_Host_Class B where A.hostid=B.hid order by A.regtime Desc,A.account Desc";
                DataSet ds = db.GetDataSet(sql);
                Repeater1.DataSource = ds.Tables[0].DefaultView;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
            }
        }
        /// <summary>
        /// 限制登陆
        /// </summary>
        protected void stop_Click(Object sender, CommandEventArgs e) {
            string theManaAccount = Convert.ToString(e.CommandName);
            // Single quotes are doubled for the SQL literals, so a'b becomes a''b, and a null
            // command name becomes empty; the messages use the original text.
            string sqlAccount = (theManaAccount ?? "").Replace("'", "''");
            Database db = new Database();
            string strSelect = "select isstop from Q_Manager where account='" + sqlAccount + "'";
            string strUpdate = "";
            string strm = "限制登陆";
            // Only the exact text "0" leads to blocking; 1, or any other scalar result, clears the
            // block instead.
            if (db.GetExecuteScalar(strSelect) == "0") {
                strUpdate = "update Q_Manager set isstop=1 where account='" + sqlAccount + "'";
                strm = "限制登陆";
            } else {
                strUpdate = "update Q_Manager set isstop=0 where account='" + sqlAccount + "'";
                strm = "取消限制登陆";
            }
            // When no row changes, nothing is saved and no redirect happens, so the postback just
            // re-renders this page.
            if (db.ExecuteSQL(strUpdate) > 0) {
                _mc.SaveCookie("Message", "恭喜，" + theManaAccount + strm + "成功！正在返回…", 1);
                _mc.SaveCookie("reurl", "Manager.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
        }
        /// <summary>
        /// 删除经理人
        /// </summary>
        protected void del_Click(Object sender, CommandEventArgs e) {
            string theManaAccount = Convert.ToString(e.CommandName);
            string sqlAccount = (theManaAccount ?? "").Replace("'", "''");
            Database db = new Database();
            // The delete runs only when the count of Q_Union rows naming this manager is zero;
            // otherwise the refusal message is shown.
            if (db.GetCount("select count(*) from Q_Union where isManager='" + sqlAccount + "'") == 0) {
                string sql = "delete from Q_Manager where account='" + sqlAccount + "'";
                if (db.ExecuteSQL(sql) > 0) {
                    _mc.SaveCookie("Message", "恭喜，" + theManaAccount + "删除成功！正在返回…", 1);
                    _mc.SaveCookie("reurl", "Manager.aspx", 1);
                    Response.Redirect("reurl.aspx");
                } else {
                    _mc.SaveCookie("Message", "经理人帐号删除失败，错误未知！正在返回…", 1);
                    _mc.SaveCookie("reurl", "Manager.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            } else {
                _mc.SaveCookie("Message", "经理人帐号删除失败，" + theManaAccount + "的已经拥有下属联盟,无法删除！正在返回…", 1);
                _mc.SaveCookie("reurl", "Manager.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        protected void edit_Click(Object sender, CommandEventArgs e) {
            string theManaAccount = Convert.ToString(e.CommandName);
            // The current URL, query string included, becomes the return target before moving to
            // Manager_Edit.aspx.
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
            Response.Redirect("Manager_Edit.aspx?Mid=" + theManaAccount);
        }
        /// <summary>
        /// 结算
        /// </summary>
        protected void pay_Click(Object sender, CommandEventArgs e) {
            string theManaAccount = Convert.ToString(e.CommandName);
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
            Response.Redirect("Manager_Billing.aspx?Mid=" + theManaAccount);
        }
        protected void union_Click(Object sender, CommandEventArgs e) {
            // Same pattern as edit_Click, but forwards to Deputy.aspx with the account in Mid.
            string theManaAccount = Convert.ToString(e.CommandName);
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
            Response.Redirect("Deputy.aspx?Mid=" + theManaAccount);
        }
    }
}
