/*
 * Shows help tickets, paged, with the host title and a status label built in SQL, and sends a
 * row's command to Support_Show.aspx. Open tickets sort first because the list is ordered by eyes
 * ascending, and within each status the newest eid comes first.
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

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Support : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                Database myData = new Database();
                // The CASE turns eyes 1 and 2 into colored HTML labels, and any other value shows
                // as handled. The repeater outputs this markup as part of the row.
                string strSql = "select A.eid,B.hostTitel as mid,A.etitle,A.etype,(case A.eyes when 1 then '<font color=red>尚未处理</font>' when 2 then '<font color=#FF9900>正在处理</font>' else '处理成功' end) as zt,A.etime from QC_Help A,Q_Host_Class B where A.hostid=B.hid order by A.eyes asc, A.eid Desc";
                // The count covers all QC_Help rows, while the list inner-joins Q_Host_Class.
                // Tickets whose hostid has no host row are counted but not listed.
                string strCount = "select count(*) from QC_Help";
                DataSet ds = new DataSet();
                MyPaper1.RecordCount = myData.GetCount(strCount);
                SqlDataAdapter Adapter = myData.GetDataAdapter(strSql);
                Adapter.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "HelpList");
                Repeater1.DataSource = ds;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
                Adapter.Dispose();
            }
        }
        protected void messages_Click(object sender, CommandEventArgs e)
        {
            // A CommandName that is not numeric throws here, before any redirect.
            int id = Convert.ToInt32(e.CommandName);
            Response.Redirect("Support_Show.aspx?eid=" + id);
        }
    }
}
