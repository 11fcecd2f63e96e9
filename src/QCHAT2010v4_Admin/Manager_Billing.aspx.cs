/*
 * Shows one page of union billing rows for accounts whose Q_Union.isManager equals the Mid query
 * string, with MyPaper1 handling paging. paybind counts the matching rows, fills only the current
 * page and sums the settled amounts on it. A missing or empty Mid redirects to Manager.aspx.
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

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Manager_Billing : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["Mid"] != null && Request.QueryString["Mid"] != "")
                {
                    try
                    {
                        // Any exception from paybind is swallowed, leaving the list and the total
                        // empty with no message.
                        string Mid = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["Mid"]);
                        paybind(Mid);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    Response.Redirect("Manager.aspx");
                }

            }
        }

        protected void paybind(string Manager)
        {
            Database mydb = new Database();
            string sqlAdmin = "select A.bid,A.account,A.bpmoney,A.bdmoney,A.btimeadd,A.btimeover,A.bzt,A.babout from Q_Union_Billing A,Q_Union B where A.account=B.account and B.isManager='" + Manager + "' order by A.bid Desc";
            // The count query uses the same join and filter as the list, so the pager's total
            // matches the rows that can be shown.
            string sqlCount = "select count(*) from Q_Union_Billing A,Q_Union B where A.account=B.account and B.isManager='" + Manager + "'";
            MyPaper1.RecordCount = mydb.GetCount(sqlCount);
            MyPaper1.PageUrl = "?Mid=" + Server.UrlEncode(Manager) + "&";
            DataSet myds = new DataSet();
            SqlDataAdapter myda = mydb.GetDataAdapter(sqlAdmin);
            // This Fill overload keeps at most PageSize rows, starting at the given index of the
            // ordered result. With start 20 and size 10, it keeps rows 21 to 30.
            myda.Fill(myds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "PayUList");
            double PayPoint = 0;
            for (int j = 0; j < myds.Tables[0].Rows.Count; j++)
            {
                if (myds.Tables[0].Rows[j]["bzt"].ToString() == "1")
                {
                    PayPoint = PayPoint + System.Convert.ToDouble(myds.Tables[0].Rows[j]["bpmoney"]) + System.Convert.ToDouble(myds.Tables[0].Rows[j]["bdmoney"]);
                }
            }
            // The total covers the current page only, not every matching record.
            lbsum.Text = "当前页已结算总金额:" + PayPoint + "元";
            Repeater1.DataSource = myds;
            Repeater1.DataBind();
            myds.Clear();
            myds.Dispose();
            myda.Dispose();
        }
    }
}
