/*
 * Admin page that summarises unpaid orders (payStatus=0) for the members of one host, given by the
 * hid query value, grouped by order day. paybind first collects the distinct order dates as a
 * '|'-joined string that starts with today's date. For each date it then runs a count query and a
 * dealamount sum query, and binds the resulting rows to Repeater1. Without hid the page redirects
 * to HostList.aspx.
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
namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_HostPay : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["hid"] != null)
                {
                    paybind(Myfuncation.Firecode(Request.QueryString["hid"]));
                }
                else
                {
                    Response.Redirect("HostList.aspx");
                }
            }
        }
        protected void paybind(string hostid)
        {
            int hid;
            int.TryParse(hostid, out hid);
            // Passing hid through int turns a non-numeric value into "0", so only digits reach the
            // SQL below.
            hostid = hid.ToString();

            Database dtcn = new Database();

            // Style 23 of CONVERT gives yyyy-mm-dd text, the same form as strdt, so the dates can
            // be compared as strings.
            string CountPay = "SELECT CONVERT(varchar(30),A.ordertime,23) as newdt ";
            CountPay = CountPay + "from Q_Order A,Q_member_info B where A.manid=B.manid and A.payStatus=0 and B.hostid=" + hostid;
            CountPay = CountPay + " order by A.ordertime Desc";

            DataSet ds1 = dtcn.GetDataSet(CountPay);

            // Today is always the first date, so the table always has a row for today, with a
            // count and sum of 0 when there were no unpaid orders today.
            string strdt = DateTime.Now.ToString("yyyy-MM-dd");

            if (ds1.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    // IndexOf on the joined string acts as the duplicate check, so a date already
                    // present is skipped; a null ordertime gives "", which IndexOf finds at 0, so
                    // that row is skipped too.
                    if (strdt.IndexOf(ds1.Tables[0].Rows[i]["newdt"].ToString()) < 0)
                    {
                        strdt = strdt + "|" + ds1.Tables[0].Rows[i]["newdt"].ToString();
                    }
                }
            }

            ds1.Clear();
            ds1.Dispose();

            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("hostpay");

            dt.Columns.Add("paydate", typeof(string));
            dt.Columns.Add("payfz", typeof(string));
            dt.Columns.Add("paysum", typeof(string));
            dt.Columns.Add("paymoney", typeof(string));


            // The host title is looked up once and repeated on every row.
            string fztitle = dtcn.GetExecuteScalar("select hostTitel from Q_Host_Class where hid=" + hostid);
            string PaySumA = "";
            string PaySumMoneyA = "";
            

            string[] strarray = strdt.Split('|');
            for (int i = 0; i < strarray.Length; i++)
            {
                DataRow dr = dt.NewRow();

                PaySumA = "select count(*) from Q_Order A,Q_member_info B where A.manid=B.manid and A.payStatus=0 and B.hostid=" + hostid;
                PaySumA = PaySumA + " and CONVERT(varchar(30),A.ordertime,23)='" + strarray[i] + "'";

                PaySumMoneyA = "select isnull(sum(dealamount),0) from Q_Order A,Q_member_info B where A.manid=B.manid and A.payStatus=0 and B.hostid=" + hostid;
                PaySumMoneyA = PaySumMoneyA + " and CONVERT(varchar(30),A.ordertime,23)='" + strarray[i] + "'";


                dr["paydate"] = strarray[i];
                dr["payfz"] = fztitle;
                dr["paysum"] = dtcn.GetCount(PaySumA);
                dr["paymoney"] = dtcn.GetExecuteScalar(PaySumMoneyA);

                dt.Rows.Add(dr);

                // The check runs after the row is added, so the row for i = 31 is the last one: at
                // most 32 dates are shown, today plus up to 31 of the newest order dates, since
                // the source query is ordered descending.
                if (i > 30)
                {
                    break;
                }
            }
            Repeater1.DataSource = ds.Tables["hostpay"].DefaultView;
            Repeater1.DataBind();

            ds.Clear();
            ds.Dispose();
        }
    }
}
