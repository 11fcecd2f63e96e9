/*
 * Shows the downline accounts of the union account whose id arrives as the Uid query value. After
 * the admin check it selects Q_Union rows whose isuid equals that id, leaving out the row whose
 * own uid is that id. For each row it runs two sums over Q_Union_Billing: open commission (isClear
 * 0, bzt 1) and settled commission (isClear 1). The rows go into xxlist as an HTML table. With no
 * downline rows, a message and return target are saved and the request moves to reurl.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Admin {
    public class QCHATVADM_DeputyXiaXian : System.Web.UI.Page {
        protected HtmlForm Form1;
        protected HtmlGenericControl xxlist;
        MyCache _mc = new MyCache();
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["Uid"] != null && Request.QueryString["Uid"] != "") {
                    Database db = new Database();
                    // Both ids come from Convert.ToInt32 of Uid, so a non-numeric value throws a
                    // FormatException here.
                    string sql = "select uid,account from Q_Union where isuid=" + Convert.ToInt32(Request.QueryString["Uid"]) + " and uid<>" + Convert.ToInt32(Request.QueryString["Uid"]);
                    DataSet ds = db.GetDataSet(sql);
                    if (ds.Tables[0].Rows.Count > 0) {
                        GetServerSet set = new GetServerSet();
                        // The text of set.cpsbd times 100 is added after each non-zero sum as a
                        // red "×…%" suffix.
                        string biled = (set.cpsbd * 100).ToString();
                        string strHtml = "<table width=\"100%\" border=\"0\" cellpadding=\"1\" cellspacing=\"1\" align=\"center\" class=\"tbtitle\" style=\"background:#e8f3fd\">";
                        strHtml += "<tr align=\"center\" bgcolor=\"#F8FBFB\" height=\"22\">";
                        strHtml += "<td>编号</td><td>站长帐号</td><td>可结算联盟佣金</td><td>已结算联盟佣金</td></tr>";
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++) {
                            // isnull(...,0) turns an account with no matching billing rows into 0
                            // instead of NULL.
                            string strd1 = "select isnull(sum(bpmoney),0) from Q_Union_Billing where isClear=0 and bzt=1 and uid=" + ds.Tables[0].Rows[i]["uid"];
                            string strd2 = "select isnull(sum(bpmoney),0) from Q_Union_Billing where isClear=1 and uid=" + ds.Tables[0].Rows[i]["uid"];
                            string d1 = db.GetExecuteScalar(strd1);
                            string d2 = db.GetExecuteScalar(strd2);
                            // Only the exact text "0" skips the suffix, so an account with no rows
                            // shows a bare 0.
                            if (d1 != "0") {
                                d1 = d1 + "<font color=red>×" + biled + "%</font>";
                            }
                            if (d2 != "0") {
                                d2 = d2 + "<font color=red>×" + biled + "%</font>";
                            }
                            strHtml += "<tr align='center' bgcolor=\"#FFFFFF\" onMouseMove=\"javascript:this.bgColor='#EFEFEF';\" onMouseOut=\"javascript:this.bgColor='#FFFFFF';\" height=\"22\">";
                            strHtml += "<td>" + ds.Tables[0].Rows[i]["uid"] + "</td>";
                            strHtml += "<td>" + ds.Tables[0].Rows[i]["account"] + "</td>";
                            strHtml += "<td>" + d1 + "</td>";
                            strHtml += "<td>" + d2 + "</td>";
                            strHtml += "</tr>";
                        }
                        strHtml += "<tr align=\"right\" bgcolor=\"#e8f3fd\">";
                        strHtml += "<td height=\"20\" colspan=\"10\" align=\"center\">";
                        strHtml += "</td></tr></table>";
                        xxlist.InnerHtml = strHtml;
                    } else {
                        _mc.SaveCookie("Message", "此联盟帐号无关联下线资料，正在返回…", 1);
                        // An existing reurl value is kept, so a return target stored by an earlier
                        // page wins over Deputy.aspx.
                        if (_mc.GetCookie("reurl") == null) {
                            _mc.SaveCookie("reurl", "Deputy.aspx", 1);
                        }
                        Response.Redirect("reurl.aspx");
                    }
                    ds.Clear();
                    ds.Dispose();
                } else {
                    // Reached when Uid is absent or empty.
                    Response.Redirect("Deputy.aspx");
                }
            }
        }
    }
}
