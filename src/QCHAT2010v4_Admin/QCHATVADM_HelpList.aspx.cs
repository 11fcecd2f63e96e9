/*
 * Lists Q_help entries one page at a time, highest hid first. MyPaper1 gets the total count and
 * supplies the start index and page size that limit which rows the adapter keeps for Repeater1.
 * Row commands carry the hid in CommandName: deleting reports through the Message and reurl
 * cookies, and editing forwards to HelpEdit.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Admin {
    public class QCHATVADM_HelpList : System.Web.UI.Page {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;
        private MyCache _mc = new MyCache();
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                Server.Execute("Admin_dn.aspx");
                Database db = new Database();
                string sql = "select hid,htitle,hbody,htype,htime,hits from Q_help order by hid Desc";
                string sqlCount = "select count(*) from Q_help";
                DataSet ds = new DataSet();
                MyPaper1.RecordCount = db.GetCount(sqlCount);
                SqlDataAdapter myda = db.GetDataAdapter(sql);
                // This Fill overload still runs the whole query but keeps only PageSize rows from
                // the start index; for example, start 20 and size 10 keep rows 21 to 30.
                myda.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "HelpList");
                Repeater1.DataSource = ds;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
                myda.Dispose();
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        protected void del_Click(Object sender, CommandEventArgs e) {
            string getID = Convert.ToString(e.CommandName);
            Database db = new Database();
            int hid;
            // A non-numeric CommandName leaves hid at 0, so the delete matches no row unless one
            // has hid 0, and the failure message is shown.
            int.TryParse(getID, out hid);
            string sql = "delete from Q_help where hid=" + hid;
            if (db.ExecuteSQL(sql) > 0) {
                _mc.SaveCookie("Message", "恭喜，帮助说明删除成功！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            } else {
                _mc.SaveCookie("Message", "对不起，帮助说明删除失败，参数有误！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }
        protected void edit_Click(Object sender, CommandEventArgs e) {
            string getid = Convert.ToString(e.CommandName);
            Response.Redirect("HelpEdit.aspx?hid=" + getid);
        }
    }
}
