/*
 * Lists, one page at a time, the hosts whose Q_girl_info row has isManager equal to the Mid query
 * value, joined with their member info and point balance, and links each host to their exchange
 * and gift records.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace QCHAT2010v4_Admin
{
    /// <summary>
    /// 主播列表
    /// </summary>
    public partial class QCHATVADM_GirlList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");

                try
                {
                    // A missing Mid converts to 0 and is used as is; a non-numeric Mid, or any
                    // failure while binding, sends the user to GirlManager.aspx.
                    int Mid = Convert.ToInt32(Request.QueryString["Mid"]);
                    BindbyMG(Mid);

                }
                catch
                {
                    Response.Redirect("GirlManager.aspx");
                }
            }
        }
        /// <summary>
        /// 绑定经理人名下的主播
        /// </summary>
        private void BindbyMG(int manager)
        {
            Database DB = new Database();
            string strSQL = "select A.manid as userid,A.nickname as thename,B.remainPoint as Point,A.Regdate,A.lastlogindate as lastdt,A.loginip as theip,A.isstop,C.gid from Q_member_info A, Q_member_balance B,Q_girl_info C where A.manid=C.girlid and C.isManager=" + manager + " and A.manid=B.manid order by A.Regdate Desc";

            // The count repeats the joins and filter of strSQL so the pager's total matches the
            // rows it pages over.
            MyPaper1.RecordCount = DB.GetCount("select count(*) from Q_member_info A, Q_member_balance B,Q_girl_info C where A.manid=C.girlid and C.isManager=" + manager + " and A.manid=B.manid");//记录数

            DataSet ds = new DataSet();
            SqlDataAdapter sda = DB.GetDataAdapter(strSQL);
            // Fill skips DataSet_StartIndex rows and keeps at most PageSize, so a start of 40 with
            // a size of 20 binds only rows 41 to 60.
            sda.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "MemberList");
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            sda.Dispose();
        }

        #region Fun_duidd_Click 兑点记录
        protected void duidd_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // CommandName carries the account, passed on as Acc with empty date bounds and page 1.
            string duS = System.Convert.ToString(e.CommandName);
            Response.Redirect("Exchange_Query.aspx?Acc=" + duS + "&begin=&end=&PageNo=1");
        }
        #endregion

        #region Fun_gift_Click  礼物记录
        protected void gift_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // Same pattern as duidd_Click, but opens the gift query with group=0.
            string giftS = System.Convert.ToString(e.CommandName);
            Response.Redirect("Gift_Query.aspx?group=0&Acc=" + giftS + "&begin=&end=&PageNo=1");
        }
        #endregion
    }
}
