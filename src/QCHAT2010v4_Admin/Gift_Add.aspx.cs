/*
 * Adds a gift row to Q_goods_info from a form, optionally with an uploaded picture. The first
 * request runs Admin_dn.aspx, limits two fields to digits in the browser, and sends the user back
 * to Gift.aspx once 30 or more gifts exist. On submit, CustomValidator1_ServerValidate decides
 * whether the upload is acceptable, then btnAdd_Click saves the file and inserts the row. Every
 * outcome is reported through a Message cookie and a redirect to reurl.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace QCHAT2010v4_Admin
{
    public class QCHATVADM_Gift_Add : System.Web.UI.Page
    {
        protected HtmlForm Form1;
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
        protected Button btnAdd;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                // Strips every non-digit on each key-up, since port and px are later inserted into
                // the SQL as unquoted numbers.
                txtport.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtpx.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");

                Database ADO = new Database();
                int sl = ADO.GetCount("select count(*) from Q_goods_info");
                // The 30-gift limit is checked only on this first request; btnAdd_Click inserts
                // without counting again.
                if (sl >= 30)
                {
                    _mc.SaveCookie("Message", "系统设定最大礼物数量不能超过30个，请修改或删除现有礼物！正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift.aspx", 1);//设置返回的地址
                    Response.Redirect("reurl.aspx");
                    return;
                }
            }
        }

        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // No file counts as valid, because the picture name can come from txtpic instead. A
            // file passes only if its MIME type and its lower-cased extension are both JPEG or GIF
            // and it is at most 20024 bytes; a 20025-byte .gif fails.
            if (FileUpload1.FileName != "")
            {
                string ext = System.IO.Path.GetExtension(FileUpload1.FileName).ToLower();
                if ((FileUpload1.PostedFile.ContentType == "image/pjpeg" || FileUpload1.PostedFile.ContentType == "image/jpeg" || FileUpload1.PostedFile.ContentType == "image/gif") && (ext == ".jpg" || ext == ".jpeg" || ext == ".gif"))
                {
                    if (FileUpload1.PostedFile.ContentLength > 20024)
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

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            // When validation fails nothing is saved, and the page re-renders with the validators'
            // messages.
            if (Page.IsValid)
            {
                //开始获取数据并去特殊字符
                string title = QCHAT_Code.Myfuncation.Firecode(txttitle.Text.Trim());
                string tp = QCHAT_Code.Myfuncation.Firecode(txttp.Text.Trim());
                string port = QCHAT_Code.Myfuncation.Firecode(txtport.Text.Trim());
                string pic = QCHAT_Code.Myfuncation.Firecode(txtpic.Text.Trim());
                string px = QCHAT_Code.Myfuncation.Firecode(txtpx.Text.Trim());
                int flclass = Convert.ToInt16(dpclass.SelectedValue.Trim());

                // An upload replaces whatever was typed in txtpic. The file is saved under its
                // client file name before the empty-field check, so it is on disk even if the
                // insert is then refused.
                if (FileUpload1.FileName != "")
                {
                    pic = FileUpload1.FileName;
                    string savepath = HttpContext.Current.Server.MapPath("~/礼物图片/");
                    FileUpload1.SaveAs(savepath + pic);
                }

                //判断数据是否为空
                if (title == "" || tp == "" || port == "" || px == "" || pic == "")
                {
                    _mc.SaveCookie("Message", "礼物添加失败，你提交的参数不全，正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift_Add.aspx", 1);//设置返回的地址
                    Response.Redirect("reurl.aspx");
                    return;
                }

                Database ADO = new Database();
                // title, tp and pic are quoted, while port, px and flclass go in as bare numbers.
                // A result of ExecuteSQL above 0 means the row was inserted.
                string sql = "insert into Q_goods_info (goodsName,goodsType,goodsPoint,goodsPath,px,goodsClass) values ('" + title + "','" + tp + "'," + port + ",'" + pic + "'," + px + "," + flclass + ")";
                if (ADO.ExecuteSQL(sql) > 0)
                {
                    _mc.SaveCookie("Message", "恭喜，礼物" + title + "添加成功，正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift_Add.aspx", 1);//设置返回的地址
                    Response.Redirect("reurl.aspx");
                    return;
                }
                else
                {
                    _mc.SaveCookie("Message", "礼物添加失败，你提交的参数有误，正在返回…", 1);
                    _mc.SaveCookie("reurl", "Gift_Add.aspx", 1);//设置返回的地址
                    Response.Redirect("reurl.aspx");
                    return;
                }


            }
        }

        /// <summary>
        /// Helper that stores the Message and reurl values before each redirect to reurl.aspx.
        /// </summary>
        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();
    }
}
