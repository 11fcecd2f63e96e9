/*
 * Lists recharge orders from Q_Order joined with the order class, member and host tables. With
 * so=1 in the query string, Page_Load shows the single order named by orderid. Otherwise it reads
 * the filter values, and paybind2 builds the WHERE clause, a matching count for MyPaper1 and only
 * the current page of rows. Any exception is logged and sends the browser to Search.aspx.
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
    public class QCHATVADM_OrderSo : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //增加防止不小心关闭后台的保护措施
                Server.Execute("Admin_dn.aspx");

                try
                {
                    // Convert.ToInt16 turns a missing so value into 0, so a request without so
                    // takes the filtered search.
                    if (Convert.ToInt16(Request.QueryString["so"]) == 1)
                    {
                        paybind1(QCHAT_Code.Myfuncation.Firecode(Request.QueryString["orderid"]));
                    }
                    else
                    {
                        string Acc = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["Acc"]);
                        string begin = "";
                        // Date-only begin and end values are widened to the first and last second
                        // of their days.
                        if (QCHAT_Code.Myfuncation.Firecode(Request.QueryString["begin"]) != "")
                        {
                            begin = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["begin"]) + " 00:00:00";
                        }
                        string end = "";
                        if (QCHAT_Code.Myfuncation.Firecode(Request.QueryString["end"]) != "")
                        {
                            end = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["end"]) + " 23:59:59";
                        }
                        // A missing Channel, RmbWhere or Rmb becomes 0, which paybind2 treats as
                        // no filter.
                        int Channel = Convert.ToInt16(Request.QueryString["Channel"]);
                        string girl = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["girl"]);
                        int RmbWhere = Convert.ToInt16(Request.QueryString["RmbWhere"]);
                        int Rmb = Convert.ToInt32(Request.QueryString["Rmb"]);

                        paybind2(Acc, begin, end, Channel, girl, RmbWhere, Rmb);
                    }
                }
                catch (Exception ex)
                {
                    QCHAT_Code.Log.error("订单查询", ex.ToString());
                    Response.Redirect("Search.aspx", false);
                }

            }
        }

        protected void paybind1(string orderid)
        {
            Database ADO = new Database();
            string sql = "select A.orderid,A.manid,A.orderamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.isvip,A.payStatus,D.hostTitel as fz from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.orderid='" + orderid + "'";
            DataSet ds = ADO.GetDataSet(sql);
            // A single order needs no paging, and the page-total label is cleared.
            MyPaper1.Enabled = false;
            lbsum.Text = "";
            Repeater1.DataSource = ds.Tables[0].DefaultView;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
        }

        protected void paybind2(string Acc, string begin, string end, int Channel, string girl, int RmbWhere, int Rmb)
        {
            // By default only rows with payStatus 0 are listed. A non-empty Acc assigns rather
            // than appends, which replaces that condition, so an account search includes orders of
            // every payStatus.
            string so = "and A.payStatus=0 ";
            if (Acc != "")
            {
                so = " and A.manid='" + Acc + "'";
            }
            if (begin != "")
            {
                // Both bounds are strict, so an order stamped exactly at begin's 00:00:00 is
                // excluded.
                so = so + " and A.ordertime>'" + begin + "'";
            }
            if (end != "")
            {
                so = so + " and A.ordertime<'" + end + "'";
            }
            if (Channel > 0)
            {
                so = so + " and A.cid=" + Channel;
            }
            if (girl != "")
            {
                so = so + " and A.isvip='" + girl + "'";
            }
            // An Rmb of 0 or less adds no amount filter. RmbWhere 1 means greater than, -1 means
            // less than, and any other value means equal: Rmb=100 with RmbWhere=-1 adds ' and
            // A.orderamount<100'.
            if (Rmb > 0)
            {
                string wStr = "=";
                switch (RmbWhere)
                {
                    case 1:
                        wStr = ">";
                        break;
                    case -1:
                        wStr = "<";
                        break;
                }
                so = so + " and A.orderamount" + wStr + Rmb;
            }

            Database ADO = new Database();
            string sql = "select A.orderid,A.manid,A.orderamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.isvip,A.payStatus,D.hostTitel as fz from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid " + so + " order by A.ordertime Desc";
            // The count uses the same joins and filter as the list, so MyPaper1's page count
            // matches the rows it pages through.
            string sqlcount = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid " + so;
            MyPaper1.RecordCount = ADO.GetCount(sqlcount);
            // Paging links repeat the filters with so=2 and the raw begin and end dates. Later
            // pages therefore rebuild the same query, adding the time suffixes again on that
            // request.
            MyPaper1.PageUrl = "?so=2&Acc=" + Acc + "&begin=" + QCHAT_Code.Myfuncation.Firecode(Request.QueryString["begin"]) + "&end=" + QCHAT_Code.Myfuncation.Firecode(Request.QueryString["end"]) + "&Channel=" + Channel + "&girl=" + girl + "&RmbWhere=" + RmbWhere + "&Rmb=" + Rmb + "&";

            DataSet myDataSet = new DataSet();
            System.Data.SqlClient.SqlDataAdapter mySqlDataAdapter = ADO.GetDataAdapter(sql);
            // Only PageSize rows starting at DataSet_StartIndex are loaded into the Pay8List
            // table.
            mySqlDataAdapter.Fill(myDataSet, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "Pay8List");

            int rmbc = 0;
            for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
            {
                // The page total counts only payStatus 0 rows, which matters for account searches
                // that include other statuses. For example, amounts 50 and 30 with statuses 0 and
                // 1 give 50.
                if (myDataSet.Tables[0].Rows[i]["payStatus"].ToString() == "0")
                {
                    rmbc += Convert.ToInt32(myDataSet.Tables[0].Rows[i]["orderamount"]);
                }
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
