/*
 * Shows a user's online time for today and the six days before as a table of bars, one row per
 * day. Page_Load needs a userid query value and otherwise sends the browser to
 * Member.aspx?group=6. For each day offset it asks hbind for a whole number and uses it both as
 * the bar width in pixels and as the printed value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace QCHAT2010v4_Admin
{
    public class MmOnline : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbacc;
        protected HtmlGenericControl list;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["userid"] != null)
                {
                    try
                    {
                        string userid = Request.QueryString["userid"];
                        // Encoded only for display. The raw value goes on to hbind, which doubles
                        // its single quotes before embedding it in SQL.
                        lbacc.Text = Server.HtmlEncode(userid);

                        string sclist = "<table border=0 cellpadding=4 cellspacing=1 bgcolor=#e8f3fd rules=all style=\"width:100%;border-collapse:collapse;\">";
                        sclist = sclist + "<tr><th height=22 bgcolor=#F8FBFB scope=col>&nbsp;日期</th><th bgcolor=#F8FBFB scope=col>&nbsp;在线时间(分钟)</th></tr>";

                        string ns = "";
                        // i is the day offset: 0 is today, and 6 gives the last row's date six
                        // days back.
                        for (int i = 0; i < 7; i++)
                        {
                            sclist = sclist + "<tr bgcolor=\"#FFFFFF\" onMouseMove=\"javascript:this.bgColor='#EFEFEF';\"\tonMouseOut=\"javascript:this.bgColor='#FFFFFF';\" height=\"22\"><td style=width:60px;>" + DateTime.Now.AddDays(-1 * i).ToString("MM-dd") + "</td><td valign=middle align=left>";
                            ns = hbind(i, userid);

                            sclist = sclist + "<div style=\"width: " + ns + "px; line-height:22px; float:left; background-color:#009900\"></div><div style=\"float:left; line-height:22px; width:50px;\">&nbsp;" + ns + "</div>";
                            sclist = sclist + "</td></tr>";
                        }
                        sclist = sclist + "</table>";
                        //分析每个图形出来
                        list.InnerHtml = sclist;

                    }
                    catch
                    {
                        Response.Redirect("Member.aspx?group=6", false);
                    }
                }
                else
                {
                    Response.Redirect("Member.aspx?group=6", false);
                    return;
                }
            }
        }

        /// <summary>
        /// 在线时间统计历史
        /// </summary>
        private string hbind(int i, string userid)
        {
            try
            {
                Database ADO = new Database();
                string sql = "select isnull(sum(onlinetime),0) from Q_girl_time where datediff(Day,operationDate,getdate())=" + i.ToString() + " and girlid='" + userid.Replace("'", "''") + "'";
                // isnull makes a day with no rows sum to 0. The sum is divided by 60, and
                // Convert.ToInt32 rounds to the nearest whole number with halves going to the even
                // one: 150 gives 2.5 and then 2, and 210 gives 3.5 and then 4.
                double h = Convert.ToDouble(ADO.GetExecuteScalar(sql)) / 60;
                return Convert.ToInt32(h).ToString();
            }
            catch
            {
                // Any database or conversion error shows that day as 0 rather than failing the
                // whole page.
                return "0";
            }
        }
    }
}
