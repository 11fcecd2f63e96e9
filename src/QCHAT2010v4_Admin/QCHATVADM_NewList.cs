/*
 * Admin page that lists news items from Q_Union_News with their host title from Q_Host_Class,
 * newest qid first, one pager page at a time, and handles delete and edit commands for each
 * Repeater row. The unfiltered count sets MyPaper1.RecordCount before the adapter fills only the
 * current page.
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
using QCHAT_Code;
namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_NewList : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;
        private MyCache _mc = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                Database pa = new Database();
                string strCmd = "select A.qid,A.qtitle,A.qbody,A.qtime,A.qhit,B.hostTitel as fz from Q_Union_News A,Q_Host_Class B where A.hostid=B.hid order by A.qid Desc";
                string cntCmd = "select count(*) from Q_Union_News A,Q_Host_Class B where A.hostid=B.hid";
                DataSet ds = new DataSet();
                MyPaper1.RecordCount = pa.GetCount(cntCmd);

                SqlDataAdapter sda = pa.GetDataAdapter(strCmd);
                // PageSize rows from DataSet_StartIndex are loaded into a "NewList" table; the
                // Repeater then binds to the DataSet's only table.
                sda.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "NewList");

                Repeater1.DataSource = ds;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
                sda.Dispose();
            }
        }

        protected void del_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string theID = System.Convert.ToString(e.CommandName);

            Database dc = new Database();

            string DelStr = "delete from Q_Union_News where qid=" + theID;

            // A positive affected-row count means the item was deleted; either way the message and
            // this page's full current URL, query string included, are stored in cookies and
            // reurl.aspx takes over.
            if (dc.ExecuteSQL(DelStr) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，新闻公告删除成功！正在返回…", 1.0);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1.0);
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _mc.SaveCookie("Message", "对不起，新闻公告删除失败，参数有误！正在返回…", 1.0);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1.0);
                Response.Redirect("reurl.aspx");
            }
        }

        protected void edit_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string theID = System.Convert.ToString(e.CommandName);
            // The edit page receives the id as nid.
            Response.Redirect("NewEdit.aspx?nid=" + theID);
        }
    }
}
