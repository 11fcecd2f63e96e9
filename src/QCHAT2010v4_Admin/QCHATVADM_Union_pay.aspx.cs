/*
 * Lists one account's payStatus 0 orders for a single day, paged by MyPaper1, with a total of the
 * amounts on the current page. Page_Load needs both did and Aid in the query string. Aid must
 * parse as an integer and did as a date; otherwise the browser is sent to Deputy.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Union_pay : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbid;
        protected Label lbacc;
        protected Label lbdate;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");

                if (Request.QueryString["did"] != null && Request.QueryString["Aid"] != null)
                {
                    try
                    {
                        string did = Request.QueryString["did"];
                        int Aid = Convert.ToInt32(Request.QueryString["Aid"]);

                        lbid.Text = Request.QueryString["Aid"];
                        lbacc.Text = Server.HtmlEncode(Request.QueryString["Acc"]);
                        // did gets ' 23:59:59' appended. An unparsable date throws here, and the
                        // catch redirects.
                        lbdate.Text = Convert.ToDateTime(did + " 23:59:59").ToString("MM月dd日");

                        // Only the day of this timestamp matters, because paybind matches orders
                        // whose Datediff in days equals 0.
                        paybind(Aid, did + " 23:59:59");
                    }
                    catch
                    {
                        Response.Redirect("Deputy.aspx");
                        return;
                    }
                }
                else
                {
                    Response.Redirect("Deputy.aspx");
                }
            }
        }

        protected void paybind(int uid, string dt)
        {
            Database ADO = new Database();
            // Orders are matched to the account through Q_member_info.uid, so every member row
            // with that uid contributes.
            string sql = "select A.manid,A.orderamount,A.ordertime from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'" + dt + "')=0 and A.manid=B.manid and B.uid=" + uid + " and A.payStatus=0 order by A.ordertime Desc";
            string sqlcount = "select count(*) from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'" + dt + "')=0 and A.manid=B.manid and B.uid=" + uid + " and A.payStatus=0";
            MyPaper1.RecordCount = ADO.GetCount(sqlcount);
            // Paging links pass on did, Aid and Acc unchanged, so each page repeats the same day
            // and account.
            MyPaper1.PageUrl = "?did=" + Request.QueryString["did"] + "&Aid=" + Request.QueryString["Aid"] + "&Acc=" + Request.QueryString["Acc"] + "&";

            DataSet myDataSet = new DataSet();
            System.Data.SqlClient.SqlDataAdapter mySqlDataAdapter = ADO.GetDataAdapter(sql);
            mySqlDataAdapter.Fill(myDataSet, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "PayUList");

            int rmbc = 0;
            for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
            {
                // Every loaded row counts, since the query already keeps only payStatus 0; amounts
                // 20 and 30 give 50.
                rmbc += Convert.ToInt32(myDataSet.Tables[0].Rows[i]["orderamount"]);
            }
            lbsum.Text = "当前页总计充值金额:" + rmbc + "元";

            Repeater1.DataSource = myDataSet;
            Repeater1.DataBind();
            myDataSet.Clear();
            myDataSet.Dispose();
            mySqlDataAdapter.Dispose();
        }

    }
}
