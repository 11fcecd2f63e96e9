/*
 * Lists each host together with its admin account and forwards a row's pay command to
 * HostPay.aspx. The inner join with B.type < 2 keeps only hosts that have an admin account of type
 * 0 or 1. A host with several such accounts appears once for each account.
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
    public class QCHATVADM_HostList : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                Database myData = new Database();
                string strSql = "select A.hid,A.hostip,A.hostTitel,B.account from Q_Host_Class A,Q_Admin_info B where A.hid=B.hostid and B.type<2 order by A.hid Desc";
                DataSet ds = myData.GetDataSet(strSql);
                Repeater1.DataSource = ds.Tables[0].DefaultView;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
            }
        }
        protected void pay_Click(object sender, CommandEventArgs e)
        {
            // CommandName holds the row's hid, which goes unchanged into the hid query parameter.
            string Acc = System.Convert.ToString(e.CommandName);
            Response.Redirect("HostPay.aspx?hid=" + Acc);
        }
    }
}
