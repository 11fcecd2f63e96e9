/*
 * Lists Q_girl_AtoRMB records joined to their member and host class, optionally filtered by manid
 * and a paydate day range, one page at a time through MyPaper1. The search button puts the filters
 * into the query string and redirects; Page_Load reads them back and passes them to duiddbind.
 * duiddbind picks the SQL, sets the pager's count and URL, loads one page, totals it and binds
 * Repeater1. Row commands either flip a record's isstop flag or open Exchange.aspx, and both store
 * the current URL in reurl first.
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
    public class QCHATVADM_Exchange_Query : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;
        protected System.Web.UI.WebControls.TextBox txtAcc;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnso;

        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");

                // Filtering needs all three keys present; any of them may still be empty, and
                // duiddbind decides which filters apply.
                if (Request.QueryString["Acc"] != null && Request.QueryString["begin"] != null && Request.QueryString["end"] != null)
                {
                    string Acc = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["Acc"]);
                    string begin = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["begin"]);
                    string end = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["end"]);

                    duiddbind(Acc, begin, end);
                }
                else
                {
                    duiddbind("", "", "");
                }
            }
        }

        /// <summary>
        /// CommandName carries the qid. A stored isstop of "0" becomes 1 (excluded from totals);
        /// any other result sets it to 0 (counted again).
        /// </summary>
        protected void edit_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string cid = Convert.ToString(e.CommandName);

            Database _db = new Database();

            string strSql1 = "select isstop from Q_girl_AtoRMB where qid='" + cid + "'";
            string strSql = "";
            string s = "排除";
            if (_db.GetExecuteScalar(strSql1) == "0")
            {
                strSql = "update Q_girl_AtoRMB set isstop=1 where qid='" + cid + "'";
                s = "排除";
            }
            else
            {
                strSql = "update Q_girl_AtoRMB set isstop=0 where qid='" + cid + "'";
                s = "记入";
            }

            if (_db.ExecuteSQL(strSql) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，本条兑点记录已成功" + s + "统计！正在返回…", 1);
                // reurl is overwritten with this page's full URL, filters and page number
                // included.
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

        protected void co_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string cid = Convert.ToString(e.CommandName);

            _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
            Response.Redirect("Exchange.aspx?Cid=" + cid);
        }

        /// <summary>
        /// The three tests run in order, and a later match replaces an earlier one. Example: Acc
        /// "u1" with both dates gives account plus range; Acc "u1" with end missing gives account
        /// only; no Acc with both dates gives range only; no Acc with one date gives the unfiltered
        /// queries.
        /// </summary>
        protected void duiddbind(string Acc, string begin, string end)
        {
            Database _db = new Database();

            string strSql = "select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid order by A.qid Desc";
            string strSql_C = @"select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid";
            if (Acc != "" && begin != "" && end != "")
            {
                // DATEDIFF(d, paydate, begin) <= 0 keeps days on or after begin, and DATEDIFF(d,
                // paydate, end) >= 0 keeps days on or before end; whole days are compared, so a
                // paydate late on the end day is still included.
                strSql = @"select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='" + Acc + "' and DATEDIFF(d,A.paydate, '" + begin + "')<=0 and DATEDIFF(d,A.paydate, '" + end + "')>=0 order by A.qid Desc";
                strSql_C = @"select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='" + Acc + "' and DATEDIFF(d,A.paydate, '" + begin + "')<=0 and DATEDIFF(d,A.paydate, '" + end + "')>=0";
            }
            if (Acc != "")
            {
                if (begin == "" || end == "")
                {
                    strSql = @"select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='" + Acc + "' order by A.qid Desc";
                    strSql_C = @"select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='" + Acc + "'";
                }
            }
            if (Acc == "" && begin != "" && end != "")
            {
                strSql = @"select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and DATEDIFF(d,A.paydate, '" + begin + "')<=0 and DATEDIFF(d,A.paydate, '" + end + "')>=0 order by A.qid Desc";
                strSql_C = @"select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and DATEDIFF(d,A.paydate, '" + begin + "')<=0 and DATEDIFF(d,A.paydate, '" + end + "')>=0";
            }
            // The count query carries the same filters as the list query, so the pager's total
            // matches the rows it pages through.
            MyPaper1.RecordCount = _db.GetCount(strSql_C);
            // Ends with "&" so one more parameter can follow the filters.
            MyPaper1.PageUrl = "?Acc=" + Acc + "&begin=" + begin + "&end=" + end + "&";

            System.Data.DataSet _ds = new DataSet();
            System.Data.SqlClient.SqlDataAdapter _da = _db.GetDataAdapter(strSql);
            // This Fill overload loads only PageSize rows starting at DataSet_StartIndex; the
            // query returns every match, and the adapter skips the earlier rows.
            _da.Fill(_ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "DuiddList");

            // Totals cover only the current page, and only rows with isstop "0" and ezt "1".
            // Example: rows (0, 1, 100 points, 10 RMB) and (1, 1, 50, 5) give 100 and 10.
            int idd = 0;
            int ird = 0;
            for (int i = 0; i < _ds.Tables[0].Rows.Count; i++)
            {
                if (_ds.Tables[0].Rows[i]["isstop"].ToString() == "0" && _ds.Tables[0].Rows[i]["ezt"].ToString() == "1")
                {
                    idd += Convert.ToInt32(_ds.Tables[0].Rows[i]["point"]);
                    ird += Convert.ToInt32(_ds.Tables[0].Rows[i]["RMB"]);
                }
            }
            lbsum.Text = "当前页总计已兑换点数:" + idd + "K币，已兑换金额:" + ird + "元";

            Repeater1.DataSource = _ds;
            Repeater1.DataBind();

            _ds.Clear();
            _ds.Dispose();
            _da.Dispose();
        }

        /// <summary>
        /// Redirects only when an account or both dates are given; otherwise the click does
        /// nothing. PageNo=1 restarts paging for the new filter.
        /// </summary>
        protected void btnso_Click(object sender, EventArgs e)
        {
            string Acc = QCHAT_Code.Myfuncation.Firecode(txtAcc.Text.Trim());
            string begin = QCHAT_Code.Myfuncation.Firecode(txtBeginDate.Text.Trim());
            string end = QCHAT_Code.Myfuncation.Firecode(txtEndDate.Text.Trim());

            if (Acc != "" || (begin != "" && end != ""))
                Response.Redirect("Exchange_Query.aspx?Acc=" + Acc + "&begin=" + begin + "&end=" + end + "&PageNo=1");
        }
    }
}
