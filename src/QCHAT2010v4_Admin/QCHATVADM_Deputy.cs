/*
 * Admin page that lists alliance accounts from Q_Union joined to Q_Host_Class, one MyPaper page at
 * a time. On first load, Page_Load reads the query string: Mid filters by the isManager column, so
 * searches one account, and with neither present every account is shown. dplistbd fills the
 * manager drop-down and dblist builds the grid. For each account on the page, dblist runs four
 * extra count or sum queries and copies the results into an in-memory table bound to Repeater1,
 * then totals registrations and the bzt=1 sums for that page. The drop-down, search button and row
 * commands all work by redirecting, so filters live only in the URL.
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
using QCHAT_Code;
namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Deputy : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.DropDownList dplist;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;
        protected System.Web.UI.WebControls.TextBox txtaccount;
        protected System.Web.UI.WebControls.Button btnso;
        private MyCache _mc = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["Mid"] != null && Request.QueryString["Mid"] != "")
                {
                    // If anything in the Mid branch throws, for example setting the drop-down to a
                    // manager account that is not in its list, the catch rebuilds the drop-down
                    // and shows the unfiltered list.
                    try
                    {
                        string isManager = Myfuncation.Firecode(Request.QueryString["Mid"]);
                        dplistbd(isManager);
                        dblist(isManager, "");
                    }
                    catch
                    {
                        dplistbd("");
                        dblist("", "");
                    }

                }
                else
                {
                    dplistbd("");

                    string so = "";
                    // Mid takes priority, since a search term is only looked at when no Mid is
                    // given.
                    if (Request.QueryString["so"] != null && Request.QueryString["so"] != "")
                    {
                        so = Myfuncation.Firecode(Request.QueryString["so"]);
                        dblist("", so);
                    }
                    else
                    {
                        dblist("", "");
                    }
                }
            }
        }
        protected void dplistbd(string isManager)
        {
            Database dtcn = new Database();

            // Manager accounts come newest first, and each item's text and value are both the
            // account.
            string strcmd = "select account from Q_Manager order by regtime Desc";

            DataSet ds = dtcn.GetDataSet(strcmd);

            dplist.DataSource = ds.Tables[0].DefaultView;
            dplist.DataTextField = "account";
            dplist.DataValueField = "account";
            dplist.DataBind();

            // The appended item follows the data-bound ones and is the value that means no manager
            // filter; dplist_SelectedIndexChanged checks for the same text.
            dplist.Items.Add("所有联盟帐号");

            if (isManager != "")
            {
                dplist.SelectedValue = isManager;
            }
            else
            {
                dplist.SelectedValue = "所有联盟帐号";
            }
        }
        protected void dblist(string isManager,string so)
        {
            // Single quotes are doubled because both values are concatenated into quoted SQL
            // literals below.
            if (isManager != null) isManager = isManager.Replace("'", "''");
            if (so != null) so = so.Replace("'", "''");

            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("unioncount");

            dt.Columns.Add("unionid", typeof(string));
            dt.Columns.Add("uid", typeof(int));
            dt.Columns.Add("fz", typeof(string));
            dt.Columns.Add("countreg", typeof(string));
            dt.Columns.Add("count1pay", typeof(double));
            dt.Columns.Add("count2pay", typeof(double));
            dt.Columns.Add("count3pay", typeof(double));
            dt.Columns.Add("count4pay", typeof(double));
            dt.Columns.Add("unioncps", typeof(string));

            dt.Columns.Add("unionxx", typeof(int));

            dt.Columns.Add("unionlogin", typeof(string));
            dt.Columns.Add("unionisstop", typeof(string));
            dt.Columns.Add("unionManager", typeof(string));

            Database dtcn = new Database();

            string cmdstr = "select A.uid,A.account,A.regtime,A.isstop,A.lasttime,A.isManager,A.cps,A.Balance,A.Brokerage,B.hostTitel as fz from Q_Union A,Q_Host_Class B where A.hostid=B.hid order by A.regtime Desc";
            string cntcmdstr = "select count(*) from Q_Union A,Q_Host_Class B where A.hostid=B.hid";

            if (isManager != "")
            {
                cmdstr = "select A.uid,A.account,A.regtime,A.isstop,A.lasttime,A.isManager,A.cps,A.Balance,A.Brokerage,B.hostTitel as fz from Q_Union A,Q_Host_Class B where A.hostid=B.hid and A.isManager='" + isManager + "' order by A.regtime Desc";
                cntcmdstr = "select count(*) from Q_Union A,Q_Host_Class B where A.hostid=B.hid and A.isManager='" + isManager + "'";
            }

            // When both are given, the account search replaces the manager filter, because it
            // reassigns both queries.
            if (so != "")
            {
                cmdstr = "select A.uid,A.account,A.regtime,A.isstop,A.lasttime,A.isManager,A.cps,A.Balance,A.Brokerage,B.hostTitel as fz from Q_Union A,Q_Host_Class B where A.hostid=B.hid and A.account='" + so + "' order by A.regtime Desc";
                cntcmdstr = "select count(*) from Q_Union A,Q_Host_Class B where A.hostid=B.hid and A.account='" + so + "'";
            }

            // The count query carries the same filter as the list query, so the pager's page count
            // matches the rows actually returned.
            MyPaper1.RecordCount = dtcn.GetCount(cntcmdstr);

            DataSet unionds = new DataSet();
            SqlDataAdapter unionsda = dtcn.GetDataAdapter(cmdstr);

            // Fill with a start index and page size loads only the current page's rows into a
            // "DeputyList" table, which is unionds.Tables[0] since the set starts empty.
            unionsda.Fill(unionds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "DeputyList");

            for (int i = 0; i < unionds.Tables[0].Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();
                // Four per-row lookups follow, each with its own Open and Close in Database:
                // registrations in Q_member_info, Q_Union_Billing sums of bpmoney+bdmoney for
                // bzt=1 and for bzt=0 (isnull gives 0 when none match), and the count of other
                // Q_Union rows whose isuid is this uid.
                string sqlReg = "select count(*) from Q_member_info where uid=" + unionds.Tables[0].Rows[i]["uid"];

                string sqlPaid = "select isnull(sum(bpmoney+bdmoney),0) from Q_Union_Billing where bzt=1 and uid=" + unionds.Tables[0].Rows[i]["uid"];

                string sqlUnpaid = "select isnull(sum(bpmoney+bdmoney),0) from Q_Union_Billing where bzt=0 and uid=" + unionds.Tables[0].Rows[i]["uid"];
                string sqlXiaXian = "select count(*) from Q_Union where isuid=" + unionds.Tables[0].Rows[i]["uid"] + " and uid<>" + unionds.Tables[0].Rows[i]["uid"];

                dr["fz"] = unionds.Tables[0].Rows[i]["fz"].ToString();
                // Stored as text; the page total below converts it back with Convert.ToInt32.
                dr["countreg"] = dtcn.GetExecuteScalar(sqlReg);
                dr["count1pay"] = Convert.ToDouble(unionds.Tables[0].Rows[i]["Balance"]);
                dr["count2pay"] = Convert.ToDouble(unionds.Tables[0].Rows[i]["Brokerage"]);
                dr["count3pay"] = Convert.ToDouble(dtcn.GetExecuteScalar(sqlPaid));
                dr["count4pay"] = Convert.ToDouble(dtcn.GetExecuteScalar(sqlUnpaid));
                dr["unioncps"] = unionds.Tables[0].Rows[i]["cps"].ToString();

                dr["unionxx"] = dtcn.GetCount(sqlXiaXian);
                try
                {
                    // Shown as month-day; a null lasttime becomes "" and Convert.ToDateTime throws
                    // on it, as on any unparsable value, so the cell is left empty.
                    dr["unionlogin"] = Convert.ToDateTime(unionds.Tables[0].Rows[i]["lasttime"].ToString()).ToString("MM-dd");
                }
                catch
                {
                    dr["unionlogin"] = "";
                }
                dr["unionisstop"] = unionds.Tables[0].Rows[i]["isstop"].ToString();
                dr["unionid"] = unionds.Tables[0].Rows[i]["account"].ToString();
                dr["uid"] = unionds.Tables[0].Rows[i]["uid"].ToString();

                dr["unionManager"] = unionds.Tables[0].Rows[i]["isManager"].ToString();
                dt.Rows.Add(dr);
            }
            unionds.Clear();
            unionds.Dispose();

            // These totals cover only the current page's rows, not the whole filtered list.
            int sumreg = 0;
            double sum3pay = 0;
            for (int j = 0; j < ds.Tables["unioncount"].Rows.Count; j++)
            {
                sumreg = sumreg + Convert.ToInt32(ds.Tables[0].Rows[j]["countreg"]);
                sum3pay = sum3pay + Convert.ToDouble(ds.Tables[0].Rows[j]["count3pay"]);
            }

            lbsum.Text = "当前页总计注册帐号:" + sumreg + "个，已结算总金额:" + sum3pay.ToString() + "元";

            Repeater1.DataSource = ds.Tables["unioncount"].DefaultView;
            Repeater1.DataBind();

            dt.Clear();
            dt.Dispose();
            ds.Clear();
            ds.Dispose();
        }

        protected void union_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // Row commands carry the account's identifier in CommandName rather than
            // CommandArgument.
            string theID = System.Convert.ToString(e.CommandName);
            Response.Redirect("Union_Statistics.aspx?theID=" + theID);
        }

        protected void stop_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string theID = System.Convert.ToString(e.CommandName);
            // The current URL is saved under "reurl" before leaving, with the same 1.0 argument
            // used for every cookie on these pages.
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1.0);
            Response.Redirect("Deputy_Edit.aspx?Uid=" + theID);

        }

        protected void xiaxan_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string theID = System.Convert.ToString(e.CommandName);
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1.0);
            Response.Redirect("DeputyXiaXian.aspx?Uid=" + theID);
        }

        protected void dplist_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The appended catch-all item redirects without Mid, so Page_Load shows every account;
            // any other choice is passed as Mid.
            if (dplist.SelectedValue == "所有联盟帐号")
            {
                Response.Redirect("Deputy.aspx");
            }
            else
            {
                Response.Redirect("Deputy.aspx?Mid=" + dplist.SelectedValue);
            }
        }

        protected void btnso_Click(object sender, System.EventArgs e)
        {
            // An empty search term leaves the page as it is, with no redirect.
            string so = Myfuncation.Firecode(txtaccount.Text.Trim());

            if (so != "")
            {
                Response.Redirect("Deputy.aspx?so=" + so);
            }
        }
    }
}
