/*
 * Edits a union news item. On first load with nid, the page fills the host dropdown, parses the
 * id, and loads the Q_Union_News row into the title box, the editor and the dropdown, keeping qid
 * in lbid. A missing row or an id that does not parse sends the user back to NewList.aspx. On
 * save, an update is built from the same controls, keyed by the text in lbid, and the result is
 * reported through cookies and a redirect to reurl.aspx.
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
    public class QCHATVADM_NewEdit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.TextBox txttitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected Codefan.Controls.CodefanEditor CodefanEditor1;
        protected System.Web.UI.WebControls.DropDownList dphost;
        protected System.Web.UI.WebControls.Button btnAdd;
        protected System.Web.UI.WebControls.Label lbid;
        private MyCache _mc = new MyCache();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["nid"] != null && Request.QueryString["nid"] != "")
                {
                    // The dropdown is filled before the row is read so that the stored hostid can
                    // be matched to an item.
                    binddphost();
                    int nid;
                    // The id is filtered by Firecode and then parsed: "12" gives 12, while "abc"
                    // redirects. The return stops any further work after the redirect.
                    if (!int.TryParse(Myfuncation.Firecode(Request.QueryString["nid"]), out nid))
                    {
                        Response.Redirect("NewList.aspx");
                        return;
                    }
                    Database myData = new Database();
                    string strSql = "select qid,qtitle,qbody,hostid from Q_Union_News where qid=" + nid;
                    DataSet ds = myData.GetDataSet(strSql);
                    // Response.Redirect(string) ends the request, so the Clear and Dispose calls
                    // below run only when a row was found.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        lbid.Text = ds.Tables[0].Rows[0]["qid"].ToString();
                        txttitle.Text = ds.Tables[0].Rows[0]["qtitle"].ToString();
                        CodefanEditor1.Text = ds.Tables[0].Rows[0]["qbody"].ToString();
                        // A stored hostid that matches no dropdown item makes this assignment
                        // throw.
                        dphost.SelectedValue = ds.Tables[0].Rows[0]["hostid"].ToString();
                    }
                    else
                    {
                        Response.Redirect("NewList.aspx");
                    }
                    ds.Clear();
                    ds.Dispose();
                }
            }
        }

        private void binddphost()
        {
            DataSet ds = GetServerSet.gethost();
            dphost.DataSource = ds.Tables[0].DefaultView;
            dphost.DataTextField = "hostTitel";
            dphost.DataValueField = "hid";
            dphost.DataBind();
            ds.Dispose();
        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                string qtitle = Myfuncation.Firecode(txttitle.Text.Trim());
                // The title and body are filtered separately by Firecode and Firebody. If either
                // comes back empty, the handler does nothing: no message and no redirect.
                string qbody = Myfuncation.Firebody(CodefanEditor1.Text);
                int hostid = Convert.ToInt32(dphost.SelectedValue);
                if (qtitle != "" && qbody != "")
                {
                    Database myData = new Database();
                    // The row key comes from lbid, which is set only on first load and is kept
                    // across postbacks by the label's view state.
                    string strSql = "update Q_Union_News set qtitle='" + qtitle + "',qbody='" + qbody + "',hostid=" + hostid + " where qid=" + Myfuncation.Firecode(lbid.Text.Trim());
                    if (myData.ExecuteSQL(strSql) > 0)
                    {
                        _mc.SaveCookie("Message", "恭喜，联盟新闻公告修改成功！正在返回…", 1d);
                        _mc.SaveCookie("reurl", "NewList.aspx", 1d);
                        Response.Redirect("reurl.aspx");
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "对不起，联盟新闻公告修改失败，错误未知！正在返回…", 1d);
                        _mc.SaveCookie("reurl", "NewList.aspx", 1d);
                        Response.Redirect("reurl.aspx");
                    }
                }
            }
        }
    }
}
