/*
 * Lists unpaid orders (payStatus = 0), joined with the order class, the member and the host,
 * optionally filtered by account and by a day range, and paged with MyPaper. The search button
 * redirects back to this page with Acc, begin and end in the query string. Page_Load reads those
 * values and passes them to paybind, so the filters live only in the URL. paybind picks one of
 * four query pairs, gives the pager its count and URL, fills one page and totals that page's
 * amounts.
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
    public class QCHATVADM_Order : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;
        protected System.Web.UI.WebControls.TextBox txtAcc;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnso;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                // All three query parameters must be present, or the unfiltered list is shown
                // using empty strings.
                if (Request.QueryString["Acc"] != null && Request.QueryString["begin"] != null && Request.QueryString["end"] != null)
                {
                    paybind(Myfuncation.Firecode(Request.QueryString["Acc"]), Myfuncation.Firecode(Request.QueryString["begin"]), Myfuncation.Firecode(Request.QueryString["end"]));
                }
                else
                {
                    paybind("", "", "");
                }
            }
        }
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Picks the query from the filters. Account plus both dates uses the account and date
        /// filter. Account with either date empty uses the account filter only. No account with
        /// both dates uses the date filter only. Anything else, including a single date, shows all
        /// unpaid orders. The three conditions never overlap, and each count query mirrors its
        /// select so that RecordCount matches the listed rows.
        /// </summary>
        protected void paybind(string Acc, string begin, string end)
        {
            Database myData = new Database();
            string accSql = SqlText(Acc);
            string beginSql = SqlText(begin);
            string endSql = SqlText(end);
            string strSql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.isvip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.payStatus=0 order by A.ordertime Desc";
            string strCount = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.payStatus=0";
            if (Acc != "" && begin != "" && end != "")
            {
                // DATEDIFF(d, ordertime, begin) <= 0 keeps orders on or after the begin day, and
                // DATEDIFF(d, ordertime, end) >= 0 keeps orders on or before the end day. An order
                // placed at any time on the end day is therefore included.
                strSql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.isvip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accSql + "' and DATEDIFF(d,A.ordertime, '" + beginSql + "')<=0 and DATEDIFF(d,A.ordertime, '" + endSql + "')>=0 and A.payStatus=0 order by A.ordertime Desc";
                strCount = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accSql + "' and DATEDIFF(d,A.ordertime, '" + beginSql + "')<=0 and DATEDIFF(d,A.ordertime, '" + endSql + "')>=0 and A.payStatus=0";
            }
            if (Acc != "")
            {
                if (begin == "" || end == "")
                {
                    strSql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.isvip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accSql + "' and A.payStatus=0 order by A.ordertime Desc";
                    strCount = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accSql + "' and A.payStatus=0";
                }
            }
            if (Acc == "" && begin != "" && end != "")
            {
                strSql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.isvip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and DATEDIFF(d,A.ordertime, '" + beginSql + "')<=0 and DATEDIFF(d,A.ordertime, '" + endSql + "')>=0 and A.payStatus=0 order by A.ordertime Desc";
                strCount = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and DATEDIFF(d,A.ordertime, '" + beginSql + "')<=0 and DATEDIFF(d,A.ordertime, '" + endSql + "')>=0 and A.payStatus=0";
            }
            MyPaper1.RecordCount = myData.GetCount(strCount);
            // Carries the filters as typed, not quote-doubled, and ends with & so that further
            // parameters can follow.
            MyPaper1.PageUrl = "?Acc=" + Acc + "&begin=" + begin + "&end=" + end + "&";
            DataSet ds = new DataSet();
            SqlDataAdapter Adapter = myData.GetDataAdapter(strSql);
            // Fills the table "Pay0List" with only the rows from DataSet_StartIndex up to
            // PageSize, taken from the full ordered result.
            Adapter.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "Pay0List");
            int sum = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Every row already has payStatus 0 from the query, so each row is added. The
                // total covers this page only; for example, rows of 10, 20 and 50 show 80.
                // Convert.ToInt32 rounds a fractional amount to the nearest integer.
                if (ds.Tables[0].Rows[i]["payStatus"].ToString() == "0")
                {
                    sum += Convert.ToInt32(ds.Tables[0].Rows[i]["dealamount"]);
                }
            }
            lbsum.Text = "当前页总计充值金额:" + sum + "元";
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            Adapter.Dispose();
        }
        protected void btnso_Click(object sender, EventArgs e)
        {
            string Acc = Myfuncation.Firecode(txtAcc.Text.Trim());
            string begin = Myfuncation.Firecode(txtBeginDate.Text.Trim());
            string end = Myfuncation.Firecode(txtEndDate.Text.Trim());
            // && binds tighter than ||, so a search runs when an account is given, or when both
            // dates are given. A single date with no account does nothing. PageNo=1 resets paging.
            if (Acc != "" || begin != "" && end != "")
            {
                Response.Redirect("Order.aspx?Acc=" + Acc + "&begin=" + begin + "&end=" + end + "&PageNo=1");
            }
        }
    }
}
