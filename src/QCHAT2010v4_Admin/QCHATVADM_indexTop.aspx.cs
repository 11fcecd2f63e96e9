/*
 * Fills the top bar of the admin pages with the signed-in name, a cookie text and two menus.
 * Without the QCHATADMINCHECK session value, it only writes a script that navigates to about:blank
 * and builds no menus.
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
    public class QCHATVADM_indexTop : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lb1;
        protected Label lb2;
        protected HtmlGenericControl meunlist1;
        protected HtmlGenericControl meunlist2;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["QCHATADMINCHECK"] == null)
                {
                    Response.Write("<script>window.document.location.href='about:blank'</script>");
                    return;
                }
                else
                {
                    string FAdminName = Session["QCHATADMINCHECK"].ToString();
                    lb1.Text = FAdminName;
                    // lb2 shows the txt cookie as read through MyCache.
                    lb2.Text = _mc.GetCookie("txt");
                }
                meunbind();
            }
        }

        protected void meunbind()
        {
            // Logout targets _parent so that it replaces the parent document rather than this
            // page. The other links open in the frame or window named main.
            meunlist1.InnerHtml = "<a href=\"Support.aspx\" target=\"main\">反馈</a>" +
            " | <a href=\"logout.aspx\" target=\"_parent\">注销</a>";

            string lh = "";
            string SysMg = "<li><a href='NewList.aspx' target='main'>联盟公告 </a></li>";
            string SiteManage = "<li><a href='Exchange_Query.aspx' target='main'>主播兑点 </a></li>" +
            "<li><a href='Account_Add.aspx' target='main'>批量开号 </a></li>" +
            "<li><a href='Search.aspx' target='main'>充值查询 </a></li>";

            // Item order here is the menu order: Statistics first, then the SysMg and SiteManage
            // groups, then password change. These sit between the navleft and navright edge items.
            lh = "<ul><li class=\"navleft\"></li>" +
                 "<li><a href='Statistics.aspx' target='main'>综合查询 </a></li>" +
                  SysMg +
                  SiteManage +
                  "<li><a href='Admin_Edit.aspx' target='main'>修改密码 </a></li>" +
                  "<li class=\"navright\"></li></ul>";

            meunlist2.InnerHtml = lh;

        }

        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
    }
}
