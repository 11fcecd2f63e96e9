/*
 * Lists members with more than 10000 remaining points together with their girl_info rate, a page
 * at a time through MyPaper1, and lets an admin file an exchange for one of them. dd_Click takes
 * the member id from the command name and reads the balance again. It then subtracts points and
 * inserts a Q_girl_AtoRMB record in one ExecuteSQL call before redirecting back to this same URL
 * via reurl.aspx.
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
    public class QCHATVADM_System_girlKB : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                BindbyMG();
            }
        }

        /// <summary>
        /// 系统主播管理列表
        /// </summary>
        private void BindbyMG()
        {
            Database ADO = new Database();
            // The database computes duidot as remainPoint*duidot/10000; for example, 20000 points
            // at duidot 50 give 100.
            string sql = "select A.manid as userid,A.remainPoint as Point,B.duidot,(A.remainPoint*B.duidot/10000) as duirmb from Q_member_balance A,Q_girl_info B where A.remainPoint>10000 and A.manid=B.girlid order by A.remainPoint Desc,gid asc";
            string sqlcount = "select count(*) from Q_member_balance A,Q_girl_info B where A.remainPoint>10000 and A.manid=B.girlid";
            MyPaper1.RecordCount = ADO.GetCount(sqlcount);

            DataSet myDataSet = new DataSet();
            System.Data.SqlClient.SqlDataAdapter mySqlDataAdapter = ADO.GetDataAdapter(sql);
            mySqlDataAdapter.Fill(myDataSet, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "MemberList");

            Repeater1.DataSource = myDataSet;
            Repeater1.DataBind();
            myDataSet.Clear();
            myDataSet.Dispose();
            mySqlDataAdapter.Dispose();
        }

        protected void dd_Click(object sender, CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            string girlid = System.Convert.ToString(e.CommandName);

            // This re-read uses a lower bar than the list (over 1000) and keeps 8 points back:
            // remainPoint 12008 with duidot 50 gives copoint 12000 and rmb 60.
            string sqlqd = "select A.manid,(A.remainPoint-8) as copoint,((A.remainPoint-8)*B.duidot/10000) as rmb from Q_member_balance A,Q_girl_info B where A.remainPoint>1000 and A.manid=B.girlid and B.girlid='" + girlid + "'";
            try
            {
                Database ADO = new Database();
                // The update below subtracts copoint as read here instead of setting the balance
                // to 8. Points credited between the read and the update therefore stay in the
                // account.
                DataSet ds = ADO.GetDataSet(sqlqd);

                //扣点与兑点记录在同一事务里，一条失败则都不生效
                bool ok = ADO.ExecuteSQL(new string[] {
                    "update Q_member_balance set remainPoint=remainPoint-" + ds.Tables[0].Rows[0]["copoint"].ToString() + " where manid='" + ds.Tables[0].Rows[0]["manid"].ToString() + "'",
                    "insert into Q_girl_AtoRMB (manid,point,RMB,ezt,isstop)values('" + ds.Tables[0].Rows[0]["manid"].ToString() + "'," + ds.Tables[0].Rows[0]["copoint"].ToString() + "," + ds.Tables[0].Rows[0]["rmb"].ToString() + ",0,0)" });
                ds.Clear();
                ds.Dispose();

                _mc.SaveCookie("Message", ok ? "恭喜，主播系统提交兑点申请成功！正在返回…" : "主播系统提交兑点申请失败！正在返回…", 1);
                _mc.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx", false);
            }
            catch (Exception ex)
            {
                // When no row matched, Rows[0] throws. This catch only logs, so no message is set
                // and the page is not redirected.
                QCHAT_Code.Log.error("主播兑点", ex.ToString());
            }
        }

        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
    }
}
