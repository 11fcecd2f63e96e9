/*
 * Shows one Q_Union_Billing settlement joined with its Q_Union account details and lets an admin
 * set its status and note. Page_Load reads the bid query value, fills the labels, and keeps bid in
 * lbid so that btnYes_Click can find the same record on postback. Every exit writes a Message
 * cookie and sets the return page to Billing.aspx only when no reurl cookie exists yet, then
 * redirects to reurl.aspx.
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
    public class QCHATVADM_Billing_Edit : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbuid;
        protected Label lbAccount;
        protected Label lbpmoney;
        protected Label lbdmoney;
        protected Label lbtime1;
        protected Label lbbank;
        protected Label lbbankcard;
        protected Label lbbankname;
        protected Label lbapay;
        protected Label lbqq;
        protected Label lbtel;
        protected Label lbtime2;
        protected DropDownList dplist;
        protected TextBox txtabout;
        protected Button btnYes;
        protected Label lbid;

        /// <summary>
        /// Both hold percentages as text: bp is the account's cps times 100 (0.5 gives "50"), and
        /// bd is cpsbd from GetServerSet times 100. They stay empty unless the record is found.
        /// </summary>
        public string bp = "";
        public string bd = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["bid"] != null && Request.QueryString["bid"] != "")
                {
                    string bid = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["bid"]);
                    // btnYes_Click reads the id back from this label rather than from the query
                    // string.
                    lbid.Text = bid;

                    Database ADO = new Database();

                    // bid is embedded unquoted, so it must be numeric. The inner join returns no
                    // row when the billing entry has no matching Q_Union uid.
                    string sql = "select A.bid,A.uid,B.account,A.bpmoney,A.bdmoney,A.btimeadd,A.btimeover,A.bzt,A.babout,B.bank,B.bankcard,B.bankname,B.Alipay,B.qq,B.tel,B.cps from Q_Union_Billing A,Q_Union B where A.uid=B.uid and A.bid=" + bid;
                    DataSet ds = ADO.GetDataSet(sql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        lbuid.Text = ds.Tables[0].Rows[0]["uid"].ToString();
                        lbAccount.Text = ds.Tables[0].Rows[0]["account"].ToString();
                        lbpmoney.Text = ds.Tables[0].Rows[0]["bpmoney"].ToString();
                        lbdmoney.Text = ds.Tables[0].Rows[0]["bdmoney"].ToString();
                        dplist.SelectedValue = ds.Tables[0].Rows[0]["bzt"].ToString();
                        txtabout.Text = ds.Tables[0].Rows[0]["babout"].ToString();
                        lbtime1.Text = ds.Tables[0].Rows[0]["btimeadd"].ToString();
                        lbtime2.Text = ds.Tables[0].Rows[0]["btimeover"].ToString();
                        lbbank.Text = ds.Tables[0].Rows[0]["bank"].ToString();
                        lbbankcard.Text = ds.Tables[0].Rows[0]["bankcard"].ToString();
                        lbbankname.Text = ds.Tables[0].Rows[0]["bankname"].ToString();
                        lbapay.Text = ds.Tables[0].Rows[0]["Alipay"].ToString();
                        lbqq.Text = ds.Tables[0].Rows[0]["qq"].ToString();
                        lbtel.Text = ds.Tables[0].Rows[0]["tel"].ToString();
                        bp = (Convert.ToDouble(ds.Tables[0].Rows[0]["cps"]) * 100).ToString();

                        GetServerSet obj_sys = new GetServerSet();
                        bd = (obj_sys.cpsbd * 100).ToString();

                    }
                    else
                    {
                        //错误返回 联盟结算数据读取失败
                        _mc.SaveCookie("Message", "联盟结算数据读取失败，正在返回…", 1);
                        // An existing reurl cookie is left as it is; Billing.aspx is used only
                        // when none is set.
                        if (_mc.GetCookie("reurl") == null)
                        {
                            _mc.SaveCookie("reurl", "Billing.aspx", 1);
                        }
                        // endResponse is false, so execution continues to the dataset cleanup
                        // below.
                        Response.Redirect("reurl.aspx", false);
                    }
                    ds.Clear();
                    ds.Dispose();
                }
                else
                {
                    //没有参数返回 联盟结算数据读取失败
                    _mc.SaveCookie("Message", "联盟结算数据读取失败，正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                    {
                        _mc.SaveCookie("reurl", "Billing.aspx", 1);
                    }
                    Response.Redirect("reurl.aspx");
                    return;
                }
            }
        }
        //执行结算按纽
        protected void btnYes_Click(object sender, EventArgs e)
        {
            //防止不小心退出的保护
            Server.Execute("Admin_dn.aspx");

            //开始执行数据库操作
            string bo = QCHAT_Code.Myfuncation.Firecode(txtabout.Text.Trim());

            Database ADO = new Database();

            // btimeover is set to the database server's time on every save, even one that leaves
            // the status unchanged. The selected dplist value goes in unquoted. A result of 0
            // rows, meaning no record with that bid, gives the failure message.
            if (ADO.ExecuteSQL("update Q_Union_Billing set bzt=" + dplist.SelectedValue + ",babout='" + bo + "',btimeover=getdate() where bid=" + QCHAT_Code.Myfuncation.Firecode(lbid.Text.Trim())) > 0)
            {
                _mc.SaveCookie("Message", "恭喜，联盟结算操作成功，正在返回…", 1);
                if (_mc.GetCookie("reurl") == null)
                {
                    _mc.SaveCookie("reurl", "Billing.aspx", 1);
                }
                Response.Redirect("reurl.aspx", false);
                return;
            }
            else
            {
                _mc.SaveCookie("Message", "联盟结算操作失败，错误未知！正在返回…", 1);
                if (_mc.GetCookie("reurl") == null)
                {
                    _mc.SaveCookie("reurl", "Billing.aspx", 1);
                }
                Response.Redirect("reurl.aspx", false);
            }
        }

        /// <summary>
        /// Helper for reading and writing the Message and reurl cookies.
        /// </summary>
        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
 
    }
}
