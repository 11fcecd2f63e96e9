/*
 * Edits one gift row in Q_goods_info, chosen by the goodsid query string. The first load reads
 * that row into the form and keeps the id in lbid. The submit postback reads the id back from lbid
 * to build the update, so the update depends on that label's view-state value. An optional
 * uploaded image replaces the typed path and is saved under ~/礼物图片/ once CustomValidator1 has
 * accepted it. A failed load, and each submit that passes validation, stores Message and reurl
 * cookies through MyCache and redirects to reurl.aspx.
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
    /// 私聊礼物修改代码隐藏类
    /// </summary>
    public class QCHATVADM_Gift_Edit : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbid;
        protected TextBox txttitle;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox txttp;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected TextBox txtport;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected TextBox txtpic;
        protected FileUpload FileUpload1;
        protected CustomValidator CustomValidator1;
        protected DropDownList dpclass;
        protected TextBox txtpx;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Button btnEdit;

        private MyCache _mc = new MyCache();

        /// <summary>
        /// 自定义验证,礼物图片文件验证
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // With no file chosen the check passes, so the path typed in txtpic is kept.
            if (this.FileUpload1.FileName != "")
            {
                string ext = System.IO.Path.GetExtension(this.FileUpload1.FileName).ToLower();
                // The content type and the extension must both match. A .png file fails, and so
                // does a .jpg sent as image/png; image/pjpeg is the JPEG type some browsers
                // report.
                if ((this.FileUpload1.PostedFile.ContentType == "image/pjpeg" || this.FileUpload1.PostedFile.ContentType == "image/jpeg" || this.FileUpload1.PostedFile.ContentType == "image/gif") && (ext == ".jpg" || ext == ".jpeg" || ext == ".gif"))
                {
                    // The limit allows equality: a 20024-byte file passes and a 20025-byte file
                    // fails.
                    if (this.FileUpload1.PostedFile.ContentLength > 20024)
                    {
                        args.IsValid = false;
                    }
                    else
                    {
                        args.IsValid = true;
                    }
                }
                else
                {
                    args.IsValid = false;
                }
            }
            else
            {
                args.IsValid = true;
            }
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                // Typing in the point and sort boxes strips every non-digit on each key release,
                // in the browser only.
                txtport.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtpx.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                if (Request.QueryString["goodsid"] != null)
                {
                    try
                    {
                        // A non-numeric goodsid makes Convert.ToInt32 throw, and an id with no
                        // matching row makes Rows[0] throw. Both go to the catch below and
                        // redirect back to Gift.aspx.
                        int id = Convert.ToInt32(Request.QueryString["goodsid"]);
                        Database mydb = new Database();
                        string sql = "select goodsName,goodsType,goodsPoint,goodsPath,px,goodsClass from Q_goods_info where goodsid=" + id;
                        DataSet myds = mydb.GetDataSet(sql);
                        lbid.Text = id.ToString();
                        txttitle.Text = myds.Tables[0].Rows[0]["goodsName"].ToString();
                        txttp.Text = myds.Tables[0].Rows[0]["goodsType"].ToString();
                        txtport.Text = myds.Tables[0].Rows[0]["goodsPoint"].ToString();
                        txtpic.Text = myds.Tables[0].Rows[0]["goodsPath"].ToString();
                        txtpx.Text = myds.Tables[0].Rows[0]["px"].ToString();
                        dpclass.SelectedValue = myds.Tables[0].Rows[0]["goodsClass"].ToString();
                        myds.Clear();
                        myds.Dispose();
                    }
                    catch
                    {
                        _mc.SaveCookie("Message", "礼物读取失败，您选择的礼物有误，正在返回…", 1);
                        _mc.SaveCookie("reurl", "Gift.aspx", 1);
                        Response.Redirect("reurl.aspx");
                    }
                }
                else
                {
                    // A missing goodsid gets the same message and return page as a bad one.
                    _mc.SaveCookie("Message", "礼物读取失败，您选择的礼物有误，正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }

        /// <summary>
        /// 提交修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // Unlike the first load, the submit also runs Admin_dn.aspx on the postback.
            Server.Execute("Admin_dn.aspx");
            if (this.Page.IsValid)
            {
                string Name = Myfuncation.Firecode(this.txttitle.Text.Trim());
                string Type = Myfuncation.Firecode(this.txttp.Text.Trim());
                string Point = Myfuncation.Firecode(this.txtport.Text.Trim());
                string Pat = Myfuncation.Firecode(this.txtpic.Text.Trim());
                string Pix = Myfuncation.Firecode(this.txtpx.Text.Trim());
                // A non-numeric selected value throws here, before any field is checked.
                Int16 Classid = Convert.ToInt16(dpclass.SelectedValue.Trim());
                string gpath;
                if (this.FileUpload1.FileName != "")
                {
                    // goodsPath stores only the file name sent by the client, not the folder. The
                    // file is written under that name at once.
                    Pat = this.FileUpload1.FileName;
                    gpath = System.Web.HttpContext.Current.Server.MapPath("~/礼物图片/");
                    this.FileUpload1.SaveAs(gpath + Pat);
                }
                // This check runs after the upload is saved, so a file can already be on disk when
                // the redirect for missing fields happens.
                if (Name == "" || Type == "" || Point == "" || Pix == "" || Pat == "")
                {
                    _mc.SaveCookie("Message", "礼物修改失败，你提交的参数不全，正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift.aspx", 1);
                    Response.Redirect("reurl.aspx");
                    return;
                }
                Database mydb = new Database();
                // Point and Pix go into the SQL unquoted, so they must be plain numbers; lbid.Text
                // holds the id loaded on the first request.
                string sql = "update Q_goods_info set goodsName='" + Name + "',goodsType='" + Type + "',goodsPoint=" + Point + ",goodsPath='" + Pat + "',px=" + Pix + ",goodsClass=" + Classid.ToString() + " where goodsid=" + lbid.Text.Trim();
                // A count of zero means no row matched the id. It is reported as a parameter
                // error.
                if (mydb.ExecuteSQL(sql) > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，礼物" + Name + "修改成功，正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _mc.SaveCookie("Message", "礼物修改失败，你提交的参数有误，正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }

        }
    }
}
