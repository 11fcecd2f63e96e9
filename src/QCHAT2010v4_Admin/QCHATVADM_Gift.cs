/*
 * Admin page that lists gifts from Q_goods_info one pager page at a time and handles delete and
 * edit commands from each Repeater row. The total count is given to MyPaper1 before the page's
 * rows are filled, and both commands leave the page by redirecting.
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
    public class QCHATVADM_Gift : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;
        private MyCache _mc = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");

                Database dc = new Database();
                string CmdGift;
                string CountCmdGift = "select count(*) from Q_goods_info";

                CmdGift = "select goodsid,goodsName,goodsType,goodsPoint,goodsPath,goodsClass from Q_goods_info order by px asc,goodsid asc";

                // The count query has no filter, matching the list query, so the pager's total
                // equals the rows that can be paged through.
                MyPaper1.RecordCount = dc.GetCount(CountCmdGift);
                DataSet dsg = new DataSet();
                SqlDataAdapter sdag = dc.GetDataAdapter(CmdGift);

                // Only PageSize rows starting at DataSet_StartIndex are loaded, ordered by px and
                // then goodsid.
                sdag.Fill(dsg, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "GiftList");
                Repeater1.DataSource = dsg;
                Repeater1.DataBind();

                dsg.Clear();
                dsg.Dispose();
                sdag.Dispose();
            }
        }

        protected void del_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string theID = System.Convert.ToString(e.CommandName);

            Database dc = new Database();

            // ExecuteSQL returns -1 on error and 0 when no row matched, so only a positive count
            // is a deletion; both outcomes set the "Message" and "reurl" cookies, with Gift.aspx
            // as reurl, and go to reurl.aspx.
            if (dc.ExecuteSQL("delete from Q_goods_info where goodsid=" + theID) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，礼物删除成功，正在返回…", 1.0);
                _mc.SaveCookie("reurl", "Gift.aspx", 1.0);
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _mc.SaveCookie("Message", "礼物删除失败，参数有误，正在返回…", 1.0);
                _mc.SaveCookie("reurl", "Gift.aspx", 1.0);
                Response.Redirect("reurl.aspx");
            }
        }

        protected void edit_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string theID = System.Convert.ToString(e.CommandName);
            // This page's URL is stored under "reurl" before the edit page opens for the goodsid.
            _mc.SaveCookie("reurl", Request.Url.ToString(), 1.0);
            Response.Redirect("Gift_Edit.aspx?goodsid=" + theID);

        }
    }
}
