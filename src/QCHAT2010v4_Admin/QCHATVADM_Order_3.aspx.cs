/*
 * Shows orders with payStatus -1, joined with their order class, member and host title, newest
 * first. MyPaper1 pages through them, and the amounts of the rows on the current page are totalled
 * into lbsum.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Admin {
    public class QCHATVADM_Order_3 : System.Web.UI.Page {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                Server.Execute("Admin_dn.aspx");
                paybind();
            }
        }
        /// <summary>
        /// 绑定数据列表
        /// </summary>
        protected void paybind() {
            Database db = new Database();
            string sql = "select A.orderid,A.manid,A.orderamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.isvip,A.payStatus,D.hostTitel as fz from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.payStatus=-1 order by A.ordertime Desc";
            // The count uses the same joins and filter as the list, so MyPaper1's total matches
            // the rows it pages through.
            string sqlCount = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.payStatus=-1";
            MyPaper1.RecordCount = db.GetCount(sqlCount);
            DataSet ds = new DataSet();
            SqlDataAdapter myda = db.GetDataAdapter(sql);
            myda.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "Pay3List");
            int sumacount = 0;
            // Only the current page is summed. Convert.ToInt32 rounds any fractional amount to the
            // nearest whole number, with halves going to even: 12.5 becomes 12 and 13.5 becomes
            // 14.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++) {
                sumacount += Convert.ToInt32(ds.Tables[0].Rows[i]["orderamount"]);
            }
            lbsum.Text = "当前页总计充值金额:" + sumacount + "元";
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            myda.Dispose();
        }
    }
}
