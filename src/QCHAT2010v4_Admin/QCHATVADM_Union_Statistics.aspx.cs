/*
 * Builds a per-day report for the union account named by the theID query value. For each day it
 * counts that uid's Q_member_info registrations and sums the payStatus 0 order amounts of those
 * members; the days show newest first, with totals in lbsum. The range runs from the account's
 * regtime to the end of today, unless begin and end are given, and is capped at 51 days.
 * btnso_Click puts the search boxes into that query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Admin {
    public class QCHATVADM_Union_Statistics : System.Web.UI.Page {
        protected HtmlForm Form1;
        protected Label lbid;
        protected Label lbacc;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected TextBox txtBeginDate;
        protected TextBox txtEndDate;
        protected Button btnso;
        private MyCache _mc = new MyCache();
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["theID"] != null && Request.QueryString["theID"] != "") {
                    // This conversion sits outside the try, so a non-numeric theID throws without
                    // being logged.
                    int uid = Convert.ToInt32(Request.QueryString["theID"]);
                    lbid.Text = Request.QueryString["theID"];
                    Database db = new Database();
                    lbacc.Text = db.GetExecuteScalar("select account from Q_Union where uid=" + uid);
                    try {
                        // A range is used only when both values are present. Any failure in this
                        // block is logged, and the redirect passes false, so the response is not
                        // ended there.
                        if (Request.QueryString["begin"] != null && Request.QueryString["end"] != null) {
                            dblist(uid, Myfuncation.Firecode(Request.QueryString["begin"]), Myfuncation.Firecode(Request.QueryString["end"]));
                        } else {
                            dblist(uid, "", "");
                        }
                    } catch (Exception err) {
                        QCHAT_Code.Log.error("联盟统计", err.ToString());
                        Response.Redirect("Deputy.aspx", false);
                    }
                } else {
                    Response.Redirect("Deputy.aspx");
                }
            }
        }
        protected void dblist(int uid, string begin, string end) {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("unioncount");
            dt.Columns.Add("did", typeof(string));
            dt.Columns.Add("countdate", typeof(string));
            dt.Columns.Add("countreg", typeof(string));
            dt.Columns.Add("countpay", typeof(string));
            Database db = new Database();
            DateTime begindateone;
            DateTime enddateone;
            DateTime setbegindate = Convert.ToDateTime(db.GetExecuteScalar("select regtime from Q_Union where uid=" + uid));
            DateTime setenddate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            if (begin != "" && end != "") {
                begindateone = Convert.ToDateTime(begin + " 00:00:01");
                enddateone = Convert.ToDateTime(end + " 23:59:59");
                // A requested range is kept only if it starts before it ends and before the end of
                // today; it is then clipped to regtime and today. Otherwise dblist returns without
                // binding.
                if (begindateone < enddateone && begindateone < setenddate) {
                    if (begindateone < setbegindate) {
                        begindateone = setbegindate;
                    }
                    if (enddateone > setenddate) {
                        enddateone = setenddate;
                    }
                    setbegindate = begindateone;
                    setenddate = enddateone;
                } else {
                    return;
                }
            }
            // Adding one makes both ends count: a DateDiff of 2 gives 3 rows.
            int ix = (int)Myfuncation.DateDiff(Myfuncation.DateInterval.Day, setbegindate, setenddate) + 1;
            // Past 50, only the newest 51 days remain: a difference of 99 gives ix 100, which is
            // cut to 51, and the start moves to 50 days before the end.
            if (ix > 50) {
                ix = 51;
                setbegindate = setenddate.AddDays(-50);
            }
            int numb = 0;
            // Counting i down makes offset ix-1 the first row, so the table runs from the last day
            // back to the start.
            for (int i = ix; i > 0; i--) {
                DataRow thedr = dt.NewRow();
                numb = i - 1;
                thedr["did"] = setbegindate.AddDays(numb).ToString("yyyy-MM-dd");
                thedr["countdate"] = setbegindate.AddDays(numb).ToString("yyyy年MM月dd日");
                // DATEDIFF in days equal to 0 matches any time on that calendar day, so the time
                // part of the literal does not affect the count.
                string strReg = "select count(*) from Q_member_info where uid=" + uid + " and " + "Datediff(d,Regdate,'" + setbegindate.AddDays(numb).ToString("yyyy-MM-dd HH:mm:ss") + "')=0";
                string strPay = "select isnull(sum(A.orderamount),0) from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'" + setbegindate.AddDays(numb).ToString("yyyy-MM-dd HH:mm:ss") + "')=0 and A.manid=B.manid and B.uid=" + uid + " and A.payStatus=0";
                thedr["countreg"] = db.GetExecuteScalar(strReg);
                thedr["countpay"] = db.GetExecuteScalar(strPay);
                dt.Rows.Add(thedr);
            }
            int countregid = 0;
            int countpayid = 0;
            for (int j = 0; j < ds.Tables["unioncount"].Rows.Count; j++) {
                // Each scalar text must parse as a whole number; a sum with a fractional part
                // throws, and Page_Load logs it before redirecting to Deputy.aspx.
                countregid += Convert.ToInt32(ds.Tables[0].Rows[j]["countreg"]);
                countpayid += Convert.ToInt32(ds.Tables[0].Rows[j]["countpay"]);
            }
            lbsum.Text = "当前页总计注册帐号:" + countregid + "个，充值金额:" + countpayid + "元";
            Repeater1.DataSource = ds.Tables["unioncount"].DefaultView;
            Repeater1.DataBind();
            dt.Clear();
            dt.Dispose();
            ds.Clear();
            ds.Dispose();
        }
        protected void reg_Click(Object sender, CommandEventArgs e) {
            string theDate = Convert.ToString(e.CommandName);
            Response.Redirect("Union_reg.aspx?did=" + theDate + "&Aid=" + lbid.Text.Trim() + "&Acc=" + lbacc.Text);
        }
        protected void pay_Click(Object sender, CommandEventArgs e) {
            string theDate = Convert.ToString(e.CommandName);
            Response.Redirect("Union_pay.aspx?did=" + theDate + "&Aid=" + lbid.Text.Trim() + "&Acc=" + lbacc.Text);
        }
        protected void btnso_Click(object sender, EventArgs e) {
            string begin = Myfuncation.Firecode(txtBeginDate.Text.Trim());
            string end = Myfuncation.Firecode(txtEndDate.Text.Trim());
            // Both boxes must be non-empty, otherwise the click does nothing. The redirect reloads
            // the page as a first load, so Page_Load rebuilds the list for the new range.
            if (begin != "" && end != "") {
                Response.Redirect("Union_Statistics.aspx?theID=" + lbid.Text.Trim() + "&begin=" + begin + "&end=" + end);
            }
        }
    }
}
