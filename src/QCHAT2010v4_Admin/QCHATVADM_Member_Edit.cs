/*
 * Edits one member chosen by the "userid" query value. The first load fills the host dropdown,
 * then the nickname, host and, for levels 6 and 7, an extra panel read from Q_girl_info; showing
 * that panel hides the level-upgrade controls. btnEdit_Click writes back the nickname, an optional
 * new password, the host and the panel fields. btnvip_Click raises the level and sets a payover
 * date from configured day counts. Every outcome stores a message cookie and redirects to
 * reurl.aspx, and the return URL defaults to Member.aspx only when no "reurl" cookie is already
 * set.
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
    public class QCHATVADM_Member_Edit : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbAccount;
        protected DropDownList dphost;
        protected TextBox txtName;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected CustomValidator CustomValidator1;
        protected TextBox txtpwd;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Panel Panel1;
        protected TextBox txtmanager;
        protected TextBox txtnotic;
        protected TextBox txtbank;
        protected TextBox txtco1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected TextBox txtco2;
        protected RegularExpressionValidator RegularExpressionValidator3;
        protected TextBox txtco3;
        protected RegularExpressionValidator RegularExpressionValidator4;
        protected TextBox txtduidot;
        protected RegularExpressionValidator RegularExpressionValidator6;
        protected DropDownList dpshowflv;
        protected Button btnEdit;
        protected Button btnvip;
        protected DropDownList dplevel;

        QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
        /// <summary>
        /// Set only during the first load; postbacks read the account from lbAccount.Text, which
        /// view state keeps.
        /// </summary>
        public string account = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                // Client-side digit-only filter on the three boxes whose values are joined into
                // codot.
                txtco1.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtco2.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtco3.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                if (Request.QueryString["userid"] != null)
                {
                    // The host list is bound before SelectedValue is set, because the selected
                    // value must match an existing item; a stored hostid missing from the list
                    // makes the setter throw.
                    binddphost();
                    string useracc = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["userid"]);
                    Database DB = new Database();
                    string Sql = "select manid,nickname,Qlevle,hostid from Q_member_info where manid='" + useracc + "'";
                    DataSet ds = DB.GetDataSet(Sql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        lbAccount.Text = useracc;
                        account = useracc;
                        txtName.Text = ds.Tables[0].Rows[0]["nickname"].ToString();
                        dphost.SelectedValue = ds.Tables[0].Rows[0]["hostid"].ToString();
                        // Levels 6 and 7 show the extra panel and hide the level-upgrade button
                        // and dropdown, so only the other levels can be upgraded from this page.
                        if (ds.Tables[0].Rows[0]["Qlevle"].ToString() == "6" || ds.Tables[0].Rows[0]["Qlevle"].ToString() == "7")
                        {
                            Panel1.Visible = true;
                            btnvip.Visible = false;
                            dplevel.Visible = false;
                            string girlsql = "select welcome,girlbank,codot,duidot,isManager,showFlv from Q_girl_info where girlid='" + useracc + "'";
                            DataSet gds = DB.GetDataSet(girlsql);
                            txtnotic.Text = gds.Tables[0].Rows[0]["welcome"].ToString();
                            txtbank.Text = gds.Tables[0].Rows[0]["girlbank"].ToString();
                            // An isManager of "0" means no manager; any other value is a gid, and
                            // the matching manager account is shown in the box.
                            if (gds.Tables[0].Rows[0]["isManager"].ToString() != "0")
                                txtmanager.Text = DB.GetExecuteScalar("select account from Q_GirlManager where gid=" + gds.Tables[0].Rows[0]["isManager"].ToString());
                            string codot = gds.Tables[0].Rows[0]["codot"].ToString();
                            string[] codots;
                            // codot holds three parts joined by "&", in the same form
                            // btnEdit_Click writes. For example "10&20&30" fills the boxes with
                            // 10, 20 and 30.
                            codots = codot.Split(new char[] { '&' });
                            txtco1.Text = codots[0];
                            txtco2.Text = codots[1];
                            txtco3.Text = codots[2];
                            txtduidot.Text = gds.Tables[0].Rows[0]["duidot"].ToString();
                            dpshowflv.SelectedValue = gds.Tables[0].Rows[0]["showFlv"].ToString();
                            gds.Clear();
                            gds.Dispose();
                        }
                        else
                        {
                            Panel1.Visible = false;
                        }
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "帐号读取失败，您选择的帐号有误，正在返回…", 1);
                        // The "reurl" cookie set by the list page is kept; Member.aspx is used
                        // only when no return URL exists.
                        if (_mc.GetCookie("reurl") == null)
                        {
                            _mc.SaveCookie("reurl", "Member.aspx", 1);
                        }
                        Response.Redirect("reurl.aspx");
                    }
                    ds.Clear();
                    ds.Dispose();
                }
                else
                {
                    _mc.SaveCookie("Message", "帐号读取失败，您选择的帐号有误，正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                    {
                        _mc.SaveCookie("reurl", "Member.aspx", 1);
                    }
                    Response.Redirect("reurl.aspx");
                }
            }
        }

        /// <summary>
        /// Fills the host dropdown from GetServerSet.gethost, showing hostTitel and storing hid,
        /// the same key the member's hostid refers to.
        /// </summary>
        private void binddphost()
        {
            DataSet ds = GetServerSet.gethost();

            dphost.DataSource = ds.Tables[0].DefaultView;
            dphost.DataTextField = "hostTitel";
            dphost.DataValueField = "hid";
            dphost.DataBind();
            ds.Dispose();
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // Admin_dn.aspx runs again on the postback, before validation and any update.
            Server.Execute("Admin_dn.aspx");
            // IsValid includes the server-side nickname check in CustomValidator1_ServerValidate.
            if (this.Page.IsValid)
            {
                string theName = QCHAT_Code.Myfuncation.Firecode(txtName.Text.Trim());
                string theNewPwd = txtpwd.Text.Trim();
                int theNewHostId = Convert.ToInt32(dphost.SelectedValue);
                if (theNewPwd != "")
                {
                    // The password is hashed by Encrypt twice: first the plain text, then that
                    // result with a fixed suffix appended. For example, "abc" is stored as
                    // Encrypt(Encrypt("abc",1)+suffix,1).
                    theNewPwd = QCHAT_Code.Myfuncation.Encrypt(QCHAT_Code.Myfuncation.Encrypt(theNewPwd,1) + "PASSWORD_SALT_PLACEHOLDER",1);
                }
                if (theName != "")
                {
                    Database DB = new Database();
                    bool isedit = false;
                    //用户修改
                    string sql = "update Q_member_info set passwd='" + theNewPwd + "',nickname='" + theName + "',hostid=" + theNewHostId + " where manid='" + lbAccount.Text.Trim() + "'";
                    // An empty password box keeps the stored password, because this form of the
                    // update leaves out passwd.
                    if (theNewPwd == "")
                    {
                        sql = "update Q_member_info set nickname='" + theName + "',hostid=" + theNewHostId + " where manid='" + lbAccount.Text.Trim() + "'";
                    }
                    //主播额外参数
                    string sql1 = "";
                    // Panel1.Visible comes from view state, so it reflects whether the member was
                    // level 6 or 7 when the page first loaded.
                    if (Panel1.Visible)
                    {
                        isedit = true;
                        string theNotice = QCHAT_Code.Myfuncation.Firecode(txtnotic.Text.Trim());
                        string theBank = QCHAT_Code.Myfuncation.Firecode(txtbank.Text.Trim());
                        string theDuidot = QCHAT_Code.Myfuncation.Firecode(txtduidot.Text.Trim());
                        string theManagerAcc = QCHAT_Code.Myfuncation.Firecode(txtmanager.Text.Trim());
                        int theManagerid = 0;
                        if (theManagerAcc != "")
                        {
                            try
                            {
                                // A manager account that cannot be converted to a gid lands in the
                                // catch. Response.Redirect there ends the request, so no update
                                // runs.
                                theManagerid = Convert.ToInt32(DB.GetExecuteScalar("select gid from Q_GirlManager where account='" + theManagerAcc + "'"));
                            }
                            catch
                            {
                                _mc.SaveCookie("Message", "经理人关联失败，你提交的经理人帐号不存在！正在返回…", 1);
                                if (_mc.GetCookie("reurl") == null)
                                {
                                    _mc.SaveCookie("reurl", "Member.aspx", 1);
                                }
                                Response.Redirect("reurl.aspx");
                            }
                        }
                        // Empty boxes become "0", so codot always has three parts and duidot is
                        // always written as a number.
                        string txtco1d = "0";
                        string txtco2d = "0";
                        string txtco3d = "0";
                        string txtduidotd = "0";
                        if (txtco1.Text.Trim() != "")
                        {
                            txtco1d = txtco1.Text.Trim();
                        }
                        if (txtco2.Text.Trim() != "")
                        {
                            txtco2d = txtco2.Text.Trim();
                        }
                        if (txtco3.Text.Trim() != "")
                        {
                            txtco3d = txtco3.Text.Trim();
                        }
                        if (theDuidot != "")
                        {
                            txtduidotd = theDuidot;
                        }
                        sql1 = "update Q_girl_info set welcome='" + theNotice + "',girlbank='" + theBank + "',codot='" + txtco1d + "&" + txtco2d + "&" + txtco3d + "',duidot=" + txtduidotd + ",isManager=" + theManagerid + ",showFlv=" + Convert.ToInt16(dpshowflv.SelectedValue) + " where girlid='" + lbAccount.Text.Trim() + "'";
                    }
                    // The extra-table update runs only after the member update changes a row, and
                    // its own result is not checked.
                    if (DB.ExecuteSQL(sql) > 0)
                    {
                        if (isedit)
                        {
                            DB.ExecuteSQL(sql1);
                        }
                        _mc.SaveCookie("Message", "恭喜，帐号" + lbAccount.Text.Trim() + "修改成功！正在返回…", 1);
                        if (_mc.GetCookie("reurl") == null)
                        {
                            _mc.SaveCookie("reurl", "Member.aspx", 1);
                        }
                        Response.Redirect("reurl.aspx");
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "帐号" + lbAccount.Text.Trim() + "修改失败，你提交的参数有误！正在返回…", 1);
                        if (_mc.GetCookie("reurl") == null)
                        {
                            _mc.SaveCookie("reurl", "Member.aspx", 1);
                        }
                        Response.Redirect("reurl.aspx");
                    }
                }
                else
                {
                    _mc.SaveCookie("Message", "帐号" + lbAccount.Text.Trim() + "修改失败，你提交的参数有误！正在返回…", 1);
                    if (_mc.GetCookie("reurl") == null)
                    {
                        _mc.SaveCookie("reurl", "Member.aspx", 1);
                    }
                    Response.Redirect("reurl.aspx");
                }
            }
        }

        /// <summary>
        /// Fails when the cleaned nickname is empty or is already used by a different manid.
        /// Keeping your own current nickname passes, because the account itself is excluded.
        /// </summary>
        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
        {
            Database DB = new Database();
            if (DB.GetCount("select count(*) from Q_member_info where nickname='" + QCHAT_Code.Myfuncation.Firecode(txtName.Text.Trim()) + "' and manid<>'" + lbAccount.Text.Trim() + "'") > 0 || QCHAT_Code.Myfuncation.Firecode(txtName.Text.Trim()) == "")
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }

        /// <summary>
        /// Maps the chosen level to a day count: 3 to vip1days, 4 to vip2days, 5 to vip3days. Any
        /// other value is forced to level 3. For example, level "4" with vip2days=30 sets payover
        /// to now plus 30 days.
        /// </summary>
        protected void btnvip_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            GetServerSet GS = new GetServerSet();
            Database DB = new Database();
            string levle = dplevel.SelectedValue;
            int levleds = 0;
            switch (levle)
            {
                case "3":
                    levleds = GS.vip1days;
                    break;
                case "4":
                    levleds = GS.vip2days;
                    break;
                case "5":
                    levleds = GS.vip3days;
                    break;
                default:
                    levle = "3";
                    levleds = GS.vip1days;
                    break;

            }
            string Sql = "update Q_member_info set Qlevle=" + levle + " where manid='" + lbAccount.Text.Trim() + "'";

            // The balance row is updated only when the level update changes a row; if no row
            // changes, the method stays on the page without a message.
            if (DB.ExecuteSQL(Sql) > 0)
            {
                // paytype gets the same level number, and payover is the server's local time plus
                // the days, formatted "yyyy-MM-dd HH:mm:ss".
                DB.ExecuteSQL("update Q_member_balance set paytype=" + levle + ",payover='" + DateTime.Now.AddDays(levleds).ToString("yyyy-MM-dd HH:mm:ss") + "' where manid='" + lbAccount.Text.Trim() + "'");

                _mc.SaveCookie("Message", "恭喜，帐号" + lbAccount.Text.Trim() + "等级提升成功！正在返回…", 1);
                if (_mc.GetCookie("reurl") == null)
                {
                    _mc.SaveCookie("reurl", "Member.aspx", 1);
                }
                Response.Redirect("reurl.aspx");
            }
        }
    }
}
