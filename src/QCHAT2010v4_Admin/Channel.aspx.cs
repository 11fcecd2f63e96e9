/*
 * Loads the first two Q_Order_class rows, ordered by cid, into four text boxes on the first
 * request, and writes edited values back when btnEdit is clicked. Row 0 fills the bank fields and
 * row 1 the mobile fields, and the save writes them to cid 1 and cid 2. Both paths run
 * Admin_dn.aspx first, because Page_Load skips it on postbacks. The save stores its result message
 * and return page through MyCache, then redirects to reurl.aspx.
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
    public class Channel : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected TextBox txtbankpoint;
        protected TextBox txtbankcps;
        protected TextBox txtmobilpoint;
        protected TextBox txtmobilcps;
        protected Button btnEdit;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                try
                {
                    Database ADO = new Database();
                    string sql = "select top 2 cid,cpoint,cps from Q_Order_class order by cid asc";
                    DataSet ds = ADO.GetDataSet(sql);
                    // With fewer than two rows, Rows[1] throws. The catch logs it and hides
                    // btnEdit, so no save is offered for fields that were never filled.
                    txtbankpoint.Text = ds.Tables[0].Rows[0]["cpoint"].ToString();
                    txtbankcps.Text = ds.Tables[0].Rows[0]["cps"].ToString();
                    txtmobilpoint.Text = ds.Tables[0].Rows[1]["cpoint"].ToString();
                    txtmobilcps.Text = ds.Tables[0].Rows[1]["cps"].ToString();
                    ds.Clear();
                    ds.Dispose();
                }
                catch (Exception ex)
                {
                    QCHAT_Code.Log.error("获取通道信息", ex.ToString());
                    btnEdit.Visible = false;
                }
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            //防止不小心退出的保护
            Server.Execute("Admin_dn.aspx");
            //开始执行数据库操作
            try
            {
                // Convert.ToInt16 throws on non-numeric text or on values outside -32768..32767,
                // for example 40000. The catch turns either case into the failure message.
                int bankpoint = Convert.ToInt16(txtbankpoint.Text.Trim());
                int mobilpoint = Convert.ToInt16(txtmobilpoint.Text.Trim());
                double bankcps = Convert.ToDouble(txtbankcps.Text.Trim());
                double mobilcps = Convert.ToDouble(txtmobilcps.Text.Trim());
 
                Database ADO = new Database();
                // A result of 0 rows still counts as success. The second update is evaluated
                // before '&& ok', so it runs even when the first one failed, and the message
                // reports success only if both did.
                bool ok = ADO.ExecuteSQL("update Q_Order_class set cpoint=" + bankpoint + ",cps=" + bankcps + " where cid=1") >= 0;
                ok = ADO.ExecuteSQL("update Q_Order_class set cpoint=" + mobilpoint + ",cps=" + mobilcps + " where cid=2") >= 0 && ok;

                _mc.SaveCookie("Message", ok ? "恭喜，充值通道设置修改成功，正在返回！" : "对不起，充值通道设置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Channel.aspx", 1);//设置返回的地址
                Response.Redirect("reurl.aspx",false);
                return;
            }
            catch (Exception ex)
            {
                QCHAT_Code.Log.error("设置通道", ex.ToString());
                _mc.SaveCookie("Message", "对不起，充值通道设置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Channel.aspx", 1);//设置返回的地址
                Response.Redirect("reurl.aspx",false);
                return;
            }
        }

        /// <summary>
        /// Helper that stores the Message and reurl values before each redirect to reurl.aspx.
        /// </summary>
        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
    }
}
