/*
 * Renders an admin list of members, with their balance and host class, one page at a time; each
 * row has buttons to block or unblock, delete or edit that member. On first load, Page_Load reads
 * the "so" or "group" query value and calls Bindbyso (search) or Bindbylevel (filter by level).
 * Those methods run a count query and a row query that share the same WHERE. The count sets the
 * pager's record total, and the pager's start index and page size pick the rows bound to
 * Repeater1. The filter lives only in the query string: the pager's PageUrl and the search
 * button's redirect both rebuild it, so each page link runs the same query again. Every row
 * command stores a message and return-URL cookie and redirects to reurl.aspx; edit_Click redirects
 * to the edit page instead.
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

namespace QCHAT2010v4_Admin
{  
    public class QCHATVADM_Member : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;
        protected DropDownList dpfl;
        protected TextBox txtname;
        protected DropDownList dp1;
        protected TextBox txtkb;
        protected Button btnso;

        /// <summary>
        /// Cookie helper used by every row command to hand a message and a return URL to the
        /// redirect target pages.
        /// </summary>
        QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding runs only on the first request; the row commands that cause postbacks
            // redirect when they succeed, so they never need a fresh list.
            if (!this.IsPostBack)
            {
                // Server.Execute runs Admin_dn.aspx inside this request, before any query runs,
                // and writes its output into this response.
                Server.Execute("Admin_dn.aspx");
                // Client-side filter that strips every non-digit from the points box as the user
                // types; the server still converts the text itself in btnso_Click.
                txtkb.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                // When both "so" and "group" are present, "so" wins, because the branch below
                // tests it first.
                if (Request.QueryString["group"] != null || Request.QueryString["so"] != null)
                {
                    try
                    {
                        if (Request.QueryString["so"] != null)
                        {
                            // Convert.ToInt16 throws on non-numeric text or on values beyond
                            // 32767; the catch below then logs the error and shows the full list.
                            int FirstS = Convert.ToInt16(Request.QueryString["so"]);
                            string FirstAcc = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["acc"]);
                            string FirstTJ = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["tj"]);
                            string FirstKB = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["kb"]);
                            // Only these three operators can reach the SQL built in Bindbyso. For
                            // example tj=2 gives "=", and any other value, including a missing
                            // one, gives ">".
                            switch (FirstTJ)
                            {
                                case "1":
                                    FirstTJ = ">";
                                    break;
                                case "2":
                                    FirstTJ = "=";
                                    break;
                                case "3":
                                    FirstTJ = "<";
                                    break;
                                default:
                                    FirstTJ = ">";
                                    break;
                            }
                            // so=1 searches account and nickname for the acc text. so=2 compares
                            // points with kb; an empty or non-numeric kb makes Convert.ToInt32
                            // throw into the catch. Any other number lists all members.
                            switch (FirstS)
                            {
                                case 1:
                                    Bindbyso(FirstAcc, "", 0,1);
                                    break;
                                case 2:
                                    Bindbyso("", FirstTJ, Convert.ToInt32(FirstKB),2);
                                    break;
                                default:
                                    Bindbylevel(0);
                                    break;
                            }
                        }
                        else
                        {
                            int FirstGroup = Convert.ToInt16(Request.QueryString["group"]);
                            // Groups 1–6 and 8 filter by that level, and group 6 also includes
                            // level 7 (see Bindbylevel). Group 7 and any other value fall back to
                            // 0, which means all levels.
                            switch (FirstGroup)
                            {
                                case 1:
                                    Bindbylevel(1);
                                    break;
                                case 2:
                                    Bindbylevel(2);
                                    break;
                                case 3:
                                    Bindbylevel(3);
                                    break;
                                case 4:
                                    Bindbylevel(4);
                                    break;
                                case 5:
                                    Bindbylevel(5);
                                    break;
                                case 6:
                                    Bindbylevel(6);
                                    break;
                                case 8:
                                    Bindbylevel(8);
                                    break;
                                default :
                                    Bindbylevel(0);
                                    break;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Every parse or binding failure ends here: it is logged, then the
                        // unfiltered list is bound instead.
                        QCHAT_Code.Log.error("会员查询", ex.ToString());
                        Bindbylevel(0);
                    }
                }
                else
                {
                    Bindbylevel(0);
                }
            }
        }
        
        /// <summary>
        /// Builds a row query and a matching count query over the three tables, joined on
        /// hostid=hid and on manid. Level 6 or 7 selects both levels together, and level 0 drops
        /// the level filter entirely. The column aliases (userid, thename, pwd, Point, Qname,
        /// lastdt, theip, fz) are the field names the Repeater receives.
        /// </summary>
        private void Bindbylevel(int level)
        {
            Database DB = new Database();
            // The CASE turns the numeric Qlevle into a display label, with a catch-all label for
            // unlisted values. Because these are inner joins, a member without a balance row or a
            // matching host class row does not appear.
            string theSql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 7 then  '值班主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.status,A.lastlogindate as lastdt,A.loginLength,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.Qlevle=" + level + " order by A.Regdate Desc";
            string thesqlc = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.Qlevle=" + level;
            if (level == 6 || level==7)
            {
                theSql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 7 then  '值班主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.status,A.lastlogindate as lastdt,A.loginLength,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and (A.Qlevle=6 or A.Qlevle=7) order by A.Regdate Desc";
                thesqlc = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and (A.Qlevle=6 or A.Qlevle=7)";
            }
            if (level == 0)
            {
                theSql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 7 then  '值班主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.status,A.lastlogindate as lastdt,A.loginLength,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid order by A.Regdate Desc";
                thesqlc = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid";
            }
            // The count must use the same WHERE as the row query, or the pager's page total will
            // not match the rows it pages through.
            MyPaper1.RecordCount = DB.GetCount(thesqlc);
            // The trailing "&" lets the pager append its own page parameter. Group 7 or an unknown
            // group arrives here as level 0, so its links carry group=0.
            MyPaper1.PageUrl = "?group=" + level + "&";
              
            DataSet ds = new DataSet();
            SqlDataAdapter sda = DB.GetDataAdapter(theSql);
            // This Fill overload runs the whole query, skips the first DataSet_StartIndex rows and
            // keeps at most PageSize rows. For example, a start of 40 and a size of 20 keeps rows
            // 41–60 in table "MemberList".
            sda.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "MemberList");
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            // DataBind has already copied the rows into the Repeater's items, so the set and the
            // adapter can be released.
            ds.Clear();
            ds.Dispose();
            sda.Dispose();
        }

        /// <summary>
        /// fl=1 matches acc as a substring of manid or nickname by wrapping it in "%". Any other fl
        /// compares remainPoint using tj and kb; for example, tj "&lt;" with kb 100 appends
        /// "B.remainPoint &lt;100". The unused filter's arguments are ignored.
        /// </summary>
        private void Bindbyso(string acc, string tj, int kb,int fl)
        {
            Database DB = new Database();
            string theSql = "";
            string thesqlc = "";
            if (fl == 1)
            {
                theSql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 7 then  '值班主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.status,A.lastlogindate as lastdt,A.loginLength,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and (A.manid like '%" + acc + "%' or A.nickname like '%" + acc + "%') order by A.Regdate Desc";
                thesqlc = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and (A.manid like '%" + acc + "%' or A.nickname like '%" + acc + "%')";
            }
            else
            {
                theSql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 7 then  '值班主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.status,A.lastlogindate as lastdt,A.loginLength,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and B.remainPoint " + tj + kb;
                thesqlc = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and B.remainPoint " + tj + kb;
            }
            MyPaper1.RecordCount = DB.GetCount(thesqlc);
            string TjUrl="1";
            // Turns the operator back into its 1/2/3 code so paging links pass through Page_Load's
            // tj switch again. In an account search tj is "", so the code stays "1".
            switch (tj)
            {
                case ">":
                    TjUrl = "1";
                    break;
                case "=":
                    TjUrl = "2";
                    break;
                case "<":
                    TjUrl = "3";
                    break;
            }
            // The link carries every search value (so, acc, tj, kb), so each page link rebuilds
            // the same filter through Page_Load.
            MyPaper1.PageUrl = "?so=" + fl + "&acc=" + acc + "&tj=" + TjUrl + "&kb=" + kb + "&";

            DataSet ds = new DataSet();
            SqlDataAdapter sda = DB.GetDataAdapter(theSql);
            sda.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "MemberSo");
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            sda.Dispose();
        }

        /// <summary>
        /// Toggles the block flag for the account named in CommandName. A stored "0" becomes 1, and
        /// any other value becomes 0; theInfo picks the matching word for the message. The redirect
        /// happens only when the update changes a row; otherwise the page stays as it is.
        /// </summary>
        protected void stop_Click(object sender, CommandEventArgs e)
        {
            string theAccount = Convert.ToString(e.CommandName);
            Database DB = new Database();
            string Sql = "select isstop from Q_member_info where manid='" + theAccount + "'";
            string exesql = "";
            string theInfo = "封号";
            if (DB.GetExecuteScalar(Sql) == "0")
            {
                exesql = "update Q_member_info set isstop=1 where manid='" + theAccount + "'";
                theInfo = "封号";
            }
            else
            {
                exesql = "update Q_member_info set isstop=0 where manid='" + theAccount + "'";
                theInfo = "解封";
            }
            if (DB.ExecuteSQL(exesql) > 0)
            {
                // Request.Url includes the current query string, so returning through reurl.aspx
                // restores the same filter and page.
                _mc.SaveCookie("Message", "恭喜，" + theAccount + theInfo + "成功！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

        /// <summary>
        /// Deletes the member row only when the account has no Q_Order rows with payStatus=0. One
        /// or more such rows blocks the delete and produces the refusal message instead. Only
        /// Q_member_info is deleted here.
        /// </summary>
        protected void del_Click(object sender, CommandEventArgs e)
        {
            string theAccount = Convert.ToString(e.CommandName);
            Database DB = new Database();
            if (DB.GetCount("select count(*) from Q_Order where payStatus=0 and manid='" + theAccount + "'") == 0)
            {
                string Sql = "delete from Q_member_info where manid='" + theAccount + "'";
                if (DB.ExecuteSQL(Sql) > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，" + theAccount + "删除成功！正在返回…", 1);
                    _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _mc.SaveCookie("Message", "删号失败，" + theAccount + "的参数有误！正在返回…", 1);
                    _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                    Response.Redirect("reurl.aspx");
                }
            }
            else
            {
                _mc.SaveCookie("Message", "删号失败，" + theAccount + "是充值用户,无法删除！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx"); 
            }
        }

        /// <summary>
        /// Stores the current list URL first, so the edit page (which only sets reurl when it is
        /// missing) sends the user back to this filter and page.
        /// </summary>
        protected void edit_Click(object sender, CommandEventArgs e)
        {
            string theAccount = Convert.ToString(e.CommandName);
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
            Response.Redirect("Member_Edit.aspx?userid=" + theAccount);
        }

        /// <summary>
        /// Turns the search form into a query-string redirect, starting at PageNo=1, which
        /// Page_Load then reads. Choice "1" searches by account or nickname; any other choice
        /// compares points.
        /// </summary>
        protected void btnso_Click(object sender, EventArgs e)
        {
            if (dpfl.SelectedValue == "1")
            {
                string theAcc = QCHAT_Code.Myfuncation.Firecode(txtname.Text.Trim());
                // If the cleaned account text is empty, nothing happens and the page simply
                // re-renders.
                if (theAcc != "")
                {
                    Response.Redirect("Member.aspx?so=1&acc=" + theAcc + "&tj=1&kb=0&PageNo=1");
                }
            }
            else
            {
                if (txtkb.Text.Trim() != "")
                {
                    // Convert.ToInt32 throws for text the keyup filter did not catch, such as
                    // pasted text or a value beyond the int range; this method has no catch.
                    int theKB = Convert.ToInt32(txtkb.Text.Trim());
                    string tj = ">";
               // Maps the operator dropdown to the 1/2/3 code. An unmatched value leaves tj as
               // ">", which Page_Load's tj switch also treats as ">" through its default.
               switch (dp1.SelectedValue)
                {
                    case ">":
                        tj = "1";
                        break;
                    case "=":
                        tj = "2";
                        break;
                    case "<":
                        tj = "3";
                        break;
                }
                 // The acc value is ignored for so=2, because Page_Load passes an empty account to
                 // Bindbyso in that case.
                 Response.Redirect("Member.aspx?so=2&acc=q&tj=" + tj + "&kb=" + theKB+"&PageNo=1");

                }
            }  
        }
    }
}
