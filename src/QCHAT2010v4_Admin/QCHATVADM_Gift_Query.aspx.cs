/*
 * Lists Q_chat_log records with their type name and the host class of the girlid member, one page
 * at a time through MyPaper1. Filters are a chatType group, an account matching either side of the
 * record, and an operationDate day range. The search button carries the filters, with the group
 * from the current URL, into the query string; Page_Load reads them back and calls giftbind.
 * giftbind chooses the SQL, sets the pager, loads one page, sums its points and binds Repeater1. A
 * row command flips a record's isstop flag and returns to this URL through reurl.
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
    public class QCHATVADM_Gift_Query : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnso;

        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
        protected System.Web.UI.WebControls.TextBox txtAcc;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");

                // A missing group gives Convert.ToInt16(null), which is 0; text that is not a
                // number, or lies outside the Int16 range, throws and is caught as 0. Example:
                // "group=3" gives 3 and "group=abc" gives 0.
                int group = 0;
                try
                {
                    group = Convert.ToInt16(Request.QueryString["group"]);
                }
                catch { group = 0; }

                if (Request.QueryString["Acc"] != null && Request.QueryString["begin"] != null && Request.QueryString["end"] != null)
                {
                    string Acc = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["Acc"]);
                    string begin = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["begin"]);
                    string end = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["end"]);

                    giftbind(group, Acc, begin, end);
                }
                else
                {
                    giftbind(group, "", "", "");
                }
            }
        }

        /// <summary>
        /// Every query variant gets wclass appended, so the group filter combines with the account
        /// and date filters; only a group above zero adds it.
        /// </summary>
        protected void giftbind(int group, string Acc, string begin, string end)
        {
            Database _db = new Database();

            string wclass = "";
            // Example: group 2 gives "and A.chatType=2 ", placed before "order by" in the list
            // query and at the end of the count query.
            if (group > 0)
                wclass = "and A.chatType=" + group + " ";

            string strSql = @"select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and A.chatType=B.chatType " + wclass + " order by A.chatid Desc";
            string strSql_C = @"select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and A.chatType=B.chatType " + wclass;
            // The same three ordered tests as the exchange list decide the filters: account plus
            // range, account alone when a date is missing, range alone without an account, else
            // none.
            if (Acc != "" && begin != "" && end != "")
            {
                // The account matches either girlid or manid, so a member's records on both sides
                // are listed.
                strSql = @"select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='" + Acc + "' or A.manid='" + Acc + "') and DATEDIFF(d,A.operationDate, '" + begin + "')<=0 and DATEDIFF(d,A.operationDate, '" + end + "')>=0 and A.chatType=B.chatType " + wclass + " order by A.chatid Desc";
                strSql_C = @"select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='" + Acc + "' or A.manid='" + Acc + "') and DATEDIFF(d,A.operationDate, '" + begin + "')<=0 and DATEDIFF(d,A.operationDate, '" + end + "')>=0 and A.chatType=B.chatType " + wclass;
            }
            if (Acc != "")
            {
                if (begin == "" || end == "")
                {
                    strSql = @"select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='" + Acc + "' or A.manid='" + Acc + "') and A.chatType=B.chatType " + wclass + " order by A.chatid Desc";
                    strSql_C = @"select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='" + Acc + "' or A.manid='" + Acc + "') and A.chatType=B.chatType " + wclass;
                }
            }
            if (Acc == "" && begin != "" && end != "")
            {
                strSql = @"select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and DATEDIFF(d,A.operationDate, '" + begin + "')<=0 and DATEDIFF(d,A.operationDate, '" + end + "')>=0 and A.chatType=B.chatType " + wclass + " order by A.chatid Desc";
                strSql_C = @"select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and DATEDIFF(d,A.operationDate, '" + begin + "')<=0 and DATEDIFF(d,A.operationDate, '" + end + "')>=0 and A.chatType=B.chatType " + wclass;
            }
            MyPaper1.RecordCount = _db.GetCount(strSql_C);
            // group is kept in the pager URL so moving between pages keeps the type filter.
            MyPaper1.PageUrl = "?group=" + group + "&Acc=" + Acc + "&begin=" + begin + "&end=" + end + "&";

            System.Data.DataSet _ds = new DataSet();
            System.Data.SqlClient.SqlDataAdapter _da = _db.GetDataAdapter(strSql);
            _da.Fill(_ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "FlowerList");

            // Sums presentPoint only for rows on this page whose isstop is "0".
            int isum = 0;
            for (int i = 0; i < _ds.Tables[0].Rows.Count; i++)
            {
                if (_ds.Tables[0].Rows[i]["isstop"].ToString() == "0")
                    isum += Convert.ToInt32(_ds.Tables[0].Rows[i]["presentPoint"]);
            }
            lbsum.Text = "当前页礼物点数统计:"+isum+"K币";

            Repeater1.DataSource = _ds;
            Repeater1.DataBind();

            _ds.Clear();
            _ds.Dispose();
            _da.Dispose();
        }

        /// <summary>
        /// CommandName carries the chatid. A stored isstop of "0" becomes 1; any other result sets
        /// it to 0, and reurl then points back to this page with its filters.
        /// </summary>
        protected void edit_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string cid = Convert.ToString(e.CommandName);

            Database _db = new Database();

            string strSql1 = "select isstop from Q_chat_log where chatid='" + cid + "'";
            string strSql = "";
            string s = "排除";
            if (_db.GetExecuteScalar(strSql1) == "0")
            {
                strSql = "update Q_chat_log set isstop=1 where chatid='" + cid + "'";
                s = "排除";
            }
            else
            {
                strSql = "update Q_chat_log set isstop=0 where chatid='" + cid + "'";
                s = "记入";
            }

            if (_db.ExecuteSQL(strSql) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，本条礼物记录已成功" + s + "统计！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

        protected void btnso_Click(object sender, EventArgs e)
        {
            string Acc = QCHAT_Code.Myfuncation.Firecode(txtAcc.Text.Trim());
            string begin = QCHAT_Code.Myfuncation.Firecode(txtBeginDate.Text.Trim());
            string end = QCHAT_Code.Myfuncation.Firecode(txtEndDate.Text.Trim());

            int group = 0;
            try
            {
                // Read from the current URL the same way as in Page_Load, so the search keeps the
                // group already being viewed.
                group = Convert.ToInt16(Request.QueryString["group"]);
            }
            catch { group = 0; }

            if (Acc != "" || (begin != "" && end != ""))
                Response.Redirect("Gift_Query.aspx?group=" + group + "&Acc=" + Acc + "&begin=" + begin + "&end=" + end + "&PageNo=1");
        }
    }
}
