/*
 * A search form that builds query strings for OrderSo.aspx. A non-empty order id takes precedence
 * and gives so=1; otherwise the combined account, date, channel, member and amount filters give
 * so=2. A second button lists, in a GridView, members who appear in Q_chat_log but have no Q_Order
 * row with isstop = 0.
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
using System.Data.SqlTypes;
using QCHAT_Code;

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Search : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.TextBox txtorder;
        protected System.Web.UI.WebControls.TextBox txtAcc;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.DropDownList dpfl;
        protected System.Web.UI.WebControls.TextBox txtgirl;
        protected System.Web.UI.WebControls.DropDownList dpwhere;
        protected System.Web.UI.WebControls.TextBox txtrmb;
        protected System.Web.UI.WebControls.Button btnyes;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                //限制输入非数字
                txtrmb.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
            }
        }
        protected void btnyes_Click(object sender, EventArgs e)
        {
            string orderid = Myfuncation.Firecode(txtorder.Text.Trim());
            if (orderid != "")
            {
                // Passing false lets the current request keep running instead of ending it at the
                // redirect.
                Response.Redirect("OrderSo.aspx?so=1&orderid=" + orderid + "&PageNo=1",false);
            }
            else
            {
                string Acc = Myfuncation.Firecode(txtAcc.Text.Trim());
                string begin = Myfuncation.Firecode(txtBeginDate.Text.Trim());
                string end = Myfuncation.Firecode(txtEndDate.Text.Trim());
                // Convert.ToInt16 throws for a value outside the short range, and the result is
                // widened to int.
                int channel = Convert.ToInt16(dpfl.SelectedValue);
                string girl = Myfuncation.Firecode(txtgirl.Text.Trim());
                string RmbWhere = Myfuncation.Firecode(dpwhere.SelectedValue);
                // An empty amount becomes 0; text containing non-digits makes Convert.ToInt32
                // throw.
                int Rmb = Convert.ToInt32(txtrmb.Text.Trim() == "" ? "0" : txtrmb.Text.Trim());
                Response.Redirect("OrderSo.aspx?so=2&Acc=" + Acc + "&begin=" + begin + "&end=" + end + "&Channel=" + channel + "&girl=" + girl + "&RmbWhere=" + RmbWhere + "&Rmb=" + Rmb + "&PageNo=1",false);
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Runs Admin_dn.aspx again here because on a postback Page_Load skips that step.
            Server.Execute("Admin_dn.aspx");
            Database myData = new Database();
            string strsql = "select manid,status,nickname,email,isstop,Qlevle,lastlogindate,loginip,hostid from Q_member_info where manid in (select manid from Q_chat_log) and manid not in (select manid from Q_Order where isstop=0)";
            DataSet ds = myData.GetDataSet(strsql);
            GridView1.DataSource = ds.Tables[0].DefaultView;
            GridView1.DataBind();
            ds.Clear();
            ds.Dispose();
        }
    }
}
