/*
 * Lists the Q_Bulletin rows in a GridView with the highest bid first, and lets the admin add, edit
 * and delete them. Each handler that changes the edit state or the table ends by calling
 * mydataBind. That method re-queries the whole table and rebinds, so the grid matches the database
 * after each action. Row handlers find the record through the grid's DataKeys entry for the row,
 * cast to int. Text passes through Myfuncation.Firecode before it is put into the SQL string.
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

namespace QCHAT2010v4_Admin
{
    /// <summary>
    /// 公告管理 代码隐藏类
    /// </summary>
    public class GGLIST : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected GridView Gvlist;
        protected TextBox txtgg;
        protected Button btnAdd;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Admin_dn.aspx runs inside this request and the grid is bound only on the first
                // load; postbacks rely on view state until a handler rebinds.
                Server.Execute("Admin_dn.aspx");
                mydataBind();
            }
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        protected void mydataBind()
        {
            Database mydb = new Database();
            string sql = "select * from Q_Bulletin order by bid Desc";
            DataSet myds = mydb.GetDataSet(sql);
            Gvlist.DataSource = myds.Tables[0].DefaultView;
            Gvlist.DataBind();
            // Clearing is done after DataBind because the grid has already built its rows from the
            // view by then.
            myds.Clear();
            myds.Dispose();
        }

        protected void Gvlist_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Changing EditIndex alone does not redraw the row in edit mode, so a rebind follows.
            Gvlist.EditIndex = e.NewEditIndex;
            mydataBind();
        }

        protected void Gvlist_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The key is cast straight to int, so a key column of any other type throws
            // InvalidCastException here.
            int keyid = (int)Gvlist.DataKeys[e.RowIndex].Value;
            TextBox TxB1 = (TextBox)this.Gvlist.Rows[e.RowIndex].FindControl("txtgg");
            // When the processed text is empty the update is skipped, but the row still leaves
            // edit mode below, so the edit is simply discarded.
            if (Myfuncation.Firecode(TxB1.Text.Trim()) != "")
            {
                string sql = "update Q_Bulletin set btitle='" + Myfuncation.Firecode(TxB1.Text.Trim()) + "' where bid=" + keyid.ToString();
                Database mydb = new Database();
                mydb.ExecuteSQL(sql);
            }
            Gvlist.EditIndex = -1;
            mydataBind();
        }

        protected void Gvlist_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            Gvlist.EditIndex = -1;
            mydataBind();
        }
        protected void Gvlist_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            int keyid = (int)Gvlist.DataKeys[e.RowIndex].Value;
            string sql = "delete from Q_Bulletin where bid=" + keyid.ToString();
            Database mydb = new Database();
            mydb.ExecuteSQL(sql);
            mydataBind();
        }

        protected void Gvlist_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // RowType is not checked, so the header and footer rows get these hover colours too.
            e.Row.Attributes.Add("onMouseMove", "javascript:this.bgColor='#EFEFEF';");
            e.Row.Attributes.Add("onMouseOut", "javascript:this.bgColor='#FFFFFF';");
            e.Row.Attributes.Add("bgcolor", "#FFFFFF");
        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string tit = Myfuncation.Firecode(txtgg.Text.Trim());
            if (tit != "")
            {
                Database mydb = new Database();
                int have = mydb.ExecuteSQL("insert into Q_Bulletin (btitle) values ('" + tit + "')");
                // The grid is rebound only when ExecuteSQL returns a positive count.
                if (have > 0)
                {
                    mydataBind();
                }
            }
            // The box is cleared whether or not a row was inserted.
            txtgg.Text = "";
        }

    }
}
