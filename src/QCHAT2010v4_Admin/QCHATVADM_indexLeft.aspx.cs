/*
 * Builds the admin sidebar as one HTML string and puts it into the menulist element, but only when
 * the admin session value is present; the menu holds four groups of links for members, finance,
 * system settings and the platform.
 */
using System;

namespace QCHAT2010v4_Admin
{
    public partial class QCHATVADM_indexLeft : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Without the QCHATADMINCHECK session value the page writes a script that sends
                // this window to a blank page and returns before the menu is built.
                if (Session["QCHATADMINCHECK"] == null)
                {
                    Response.Write("<script>window.document.location.href='about:blank'</script>");
                    return;
                }
                menu();
            }
        }

        /// <summary>
        /// Each group is a dl whose dt link calls showHide with the id of its dd, so those ids
        /// (items0, items2, items3, items4) must match; every group starts expanded with
        /// display:block.
        /// </summary>
        protected void menu()
        {
            string SRet = "<dl><dt><a href=\"###\" onClick=\"showHide('items0');\" target=\"_self\">会员管理</a></dt><dd id=\"items0\" style=\"display:block;\"><ul>";
            // Every link targets the window or frame named main, so pages load there rather than
            // in this one.
            SRet += "<li><a href='Member.aspx' target='main'>会员查询</a></li>";
            // The group=6 parameter is what separates the host query from the plain member query
            // above.
            SRet += "<li><a href='Member.aspx?group=6' target='main'>主播查询</a></li>";
            SRet += "<li><a href='Account_Add.aspx' target='main'>批量开号</a></li>";
            SRet += "</ul></dd></dl>";

            SRet += "<dl><dt><a href=\"###\" onClick=\"showHide('items2');\" target=\"_self\">财务信息</a></dt><dd id=\"items2\" style=\"display:block;\"><ul>";
            SRet += "<li><a href='Statistics.aspx' target='main'>综合查询</a></li>";
            SRet += "<li><a href='Recharge.aspx' target='main'>在线充值</a></li>";
            SRet += "<li><a href='System_girlKB.aspx' target='main'>系统兑点</a></li>";
            SRet += "<li><a href='Channel.aspx' target='main'>充值通道</a></li>";
            SRet += "<li><a href='Search.aspx' target='main'>充值查询</a></li>";
            SRet += "<li><a href='Deputy.aspx' target='main'>联盟查询</a></li>";
            SRet += "<li><a href='Billing.aspx' target='main'>联盟结算</a></li>";
            SRet += "<li><a href='Exchange_Query.aspx' target='main'>主播兑点</a></li>";
            SRet += "<li><a href='Gift_Query.aspx' target='main'>礼物查询</a></li>";
            SRet += "</ul></dd></dl>";

            SRet += "<dl><dt><a href=\"###\" onClick=\"showHide('items3');\" target=\"_self\">系统设置</a></dt><dd id=\"items3\" style=\"display:block;\"><ul>";
            SRet += "<li><a href='Man_sys.aspx' target='main'>系统配置</a></li>";
            SRet += "<li><a href='GGLIST.aspx' target='main'>系统公告</a></li>";
            SRet += "<li><a href='Gift_Add.aspx' target='main'>添加礼物</a></li>";
            SRet += "<li><a href='Gift.aspx' target='main'>礼物管理</a></li>";
            SRet += "<li><a href='HostList.aspx' target='main'>分站查询</a></li>";
            SRet += "<li><a href='Manager.aspx' target='main'>联盟经理人</a></li>";
            SRet += "<li><a href='GirlManager.aspx' target='main'>主播经理人</a></li>";
            SRet += "<li><a href='HostManager.aspx' target='main'>分站管理员</a></li>";
            SRet += "<li><a href='HelpList.aspx' target='main'>帮助说明管理</a></li>";
            SRet += "<li><a href='NewList.aspx' target='main'>联盟公告</a></li>";
            SRet += "</ul></dd></dl>";

            SRet += "<dl><dt><a href=\"###\" onClick=\"showHide('items4');\" target=\"_self\">平台相关</a></dt><dd id=\"items4\" style=\"display:block;\"><ul>";
            SRet += "<li><a href='Admin_Edit.aspx' target='main'>修改密码</a></li>";
            SRet += "<li><a href='Support.aspx' target='main'>技术支持</a></li>";
            SRet += "<li><a href='Logout.aspx' target='main'>退出系统</a></li>";
            SRet += "</ul></dd></dl>";
            // The string is assigned as raw HTML, so the markup above is sent exactly as built.
            menulist.InnerHtml = SRet;
        }
    }
}
