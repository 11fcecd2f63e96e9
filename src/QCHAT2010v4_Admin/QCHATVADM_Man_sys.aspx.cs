/*
 * Shows and edits the settings held in Q_System_info, split into sections (system, host, member,
 * union, private chat, monitoring, video) that each have their own save button. On the first
 * request numeric textboxes get a client-side digit filter, some fields are filled from
 * GetServerSet and the rest from the first table row by readOther. Each save handler converts only
 * its own section's inputs, builds one UPDATE for those columns, runs it through dataWrite, then
 * stores a result message and return page in cookies through _mc and redirects to reurl.aspx.
 * CustomValidator1 limits the delay field that btnSYSEdit_Click writes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using QCHAT_Code;

namespace QCHAT2010v4_Admin
{
    public partial class QCHATVADM_Man_sys : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by every save handler to write the Message and reurl cookies before redirecting.
        /// </summary>
        MyCache _mc = new MyCache();
        #region 进入系统
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Runs Admin_dn.aspx inline, its output going into this response, before the form
                // is filled; like the rest of this block it happens only on the first,
                // non-postback request.
                Server.Execute("Admin_dn.aspx");
                // On every key release the script removes each non-digit, so typing 12a leaves 12;
                // this works only in the browser, so empty or oversized values still reach Convert
                // on the server and end in a handler's catch.
                txtgirlbl.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtggtime.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtdelay.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtbaktime.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");

                txtmfkb.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");

                txtstime.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtsavetime.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtktime.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtnsaytime.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");

                txtftp.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtquality.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtbandwidth.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtpointline.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                txtfreetims.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                //获取系统变量


                GetServerSet gs = new GetServerSet();

                // These controls are filled from GetServerSet while readOther fills the others
                // straight from the table; the two union rates shown here are saved to columns bp
                // and bd by btnUnionEdit_Click.
                txtuniondp.Text = gs.cpsbp.ToString();
                txtuniondd.Text = gs.cpsbd.ToString();
                txtpointline.Text = gs.pointline.ToString();
                txtgirlbl.Text = gs.girlbl.ToString();
                txtsk.Text = gs.sktime.ToString();
                txtstopip.Text = gs.stopip;

                txtvip0.Text = gs.money_vip0.ToString();
                txtvip1.Text = gs.money_vip1.ToString();
                txtvip2.Text = gs.money_vip2.ToString();
                txtvip3.Text = gs.money_vip3.ToString();
                txtvip1days.Text = gs.vip1days.ToString();
                txtvip2days.Text = gs.vip2days.ToString();
                txtvip3days.Text = gs.vip3days.ToString();
                // The boolean is shown as 1 or 0, the same short that btnMemberEdit_Click writes
                // to svip0.
                if (gs.songvip0)
                {
                    dpsong.SelectedValue = "1";
                }
                else
                {
                    dpsong.SelectedValue = "0";
                }
                // The text of gs.freeman has to match one of dpfreeman's item values, otherwise
                // assigning SelectedValue throws, and this line is outside any try.
                dpfreeman.SelectedValue = gs.freeman.ToString();//是否开启免费女

                readOther();
            }

        }
        /// <summary>
        /// Copies columns of the first Q_System_info row into their controls by column name. Any
        /// failure, such as an empty table at Rows[0] or a stored value missing from a drop-down's
        /// items, is logged and leaves the remaining controls unfilled.
        /// </summary>
        private void readOther()
        {
            try
            {
                // Only the first row is read, whereas each UPDATE below has no WHERE clause and
                // changes every row of the table.
                string sql = "select top 1 * from Q_System_info";
                Database ok = new Database();

                DataSet ds = ok.GetDataSet(sql);
                txtreplacesay.Text = ds.Tables[0].Rows[0]["replacesay"].ToString();
                dpisgg.SelectedValue = ds.Tables[0].Rows[0]["isgg"].ToString();
                txtggtime.Text = ds.Tables[0].Rows[0]["ggtime"].ToString();
                dpislog.SelectedValue = ds.Tables[0].Rows[0]["islog"].ToString();
                txtdelay.Text = ds.Tables[0].Rows[0]["delay"].ToString();
                dpbakopen.SelectedValue = ds.Tables[0].Rows[0]["bakopen"].ToString();
                txtbakpath.Text = ds.Tables[0].Rows[0]["bakpath"].ToString();
                txtbaktime.Text = ds.Tables[0].Rows[0]["baktime"].ToString();
                dpkicking.SelectedValue = ds.Tables[0].Rows[0]["kicking"].ToString();
                txtkickmsg.Text = ds.Tables[0].Rows[0]["kickmsg"].ToString();
                dpinvite.SelectedValue = ds.Tables[0].Rows[0]["invite"].ToString();
                txtinvitecontent.Text = ds.Tables[0].Rows[0]["invitecontent"].ToString();
                dpsmanvod.SelectedValue = ds.Tables[0].Rows[0]["smanvod"].ToString();
                txtmfkb.Text = ds.Tables[0].Rows[0]["mfkb"].ToString();
                txtstime.Text = ds.Tables[0].Rows[0]["stime"].ToString();
                dpscontinue.SelectedValue = ds.Tables[0].Rows[0]["scontinue"].ToString();
                txtsavetime.Text = ds.Tables[0].Rows[0]["savetime"].ToString();
                txtktime.Text = ds.Tables[0].Rows[0]["ktime"].ToString();
                dpisstop.SelectedValue = ds.Tables[0].Rows[0]["isstop"].ToString();
                dpissay.SelectedValue = ds.Tables[0].Rows[0]["issay"].ToString();
                txtnsaytime.Text = ds.Tables[0].Rows[0]["nsaytime"].ToString();

                txtftp.Text = ds.Tables[0].Rows[0]["ftp"].ToString();
                txtquality.Text = ds.Tables[0].Rows[0]["quality"].ToString();
                txtbandwidth.Text = ds.Tables[0].Rows[0]["bandwidth"].ToString();
                txtfreetims.Text = ds.Tables[0].Rows[0]["freemanOvertimes"].ToString();
                txtvip2freekui.Text = ds.Tables[0].Rows[0]["vip2freekui"].ToString();
                txtvip3freekui.Text = ds.Tables[0].Rows[0]["vip3freekui"].ToString();
                txtqiankb.Text = ds.Tables[0].Rows[0]["qiankb"].ToString();
                txtonezfID.Text = ds.Tables[0].Rows[0]["onezfID"].ToString();
                txtonezfmd5.Text = ds.Tables[0].Rows[0]["onezfMD5"].ToString();

                ds.Clear();
                ds.Dispose();

            }
            catch (Exception ex)
            {
                Log.error("系统配置", ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <returns>true：更新成功 false：更新失败</returns>
        private bool dataWrite(string sql)
        {

            Database DB = new Database();
            if (DB.ExecuteSQL(sql) > 0)
            {
                return true;
            }
            return false;
        }
        #region 系统配置
        protected void btnSYSEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // When validation fails nothing is saved, no cookie is set and the page simply
                // redisplays.
                if (Page.IsValid)
                {

                    // Single quotes are stripped because this text sits inside a quoted literal in
                    // strSQL; the other free-text fields here go through Myfuncation.Firecode
                    // instead.
                    string rsay = txtreplacesay.Text.Trim().Replace("'", "");
                    short sgg = Convert.ToInt16(dpisgg.SelectedValue);
                    // Convert.ToInt16 throws on empty, non-numeric or out-of-range text (above
                    // 32767), which lands in the catch and reports failure.
                    short sggtime = Convert.ToInt16(txtggtime.Text.Trim());
                    short slog = Convert.ToInt16(dpislog.SelectedValue);
                    short sdelay = Convert.ToInt16(txtdelay.Text.Trim());
                    short sbakopen = Convert.ToInt16(dpbakopen.SelectedValue);
                    string sbakpath = Myfuncation.Firecode(txtbakpath.Text.Trim());
                    short sbaktime = Convert.ToInt16(txtbaktime.Text.Trim());
                    string sstopip = Myfuncation.Firecode(txtstopip.Text.Trim());

                    string onezfID = Myfuncation.Firecode(txtonezfID.Text.Trim());
                    string onezfMD5 = Myfuncation.Firecode(txtonezfmd5.Text.Trim());

                    // Touches only the system-section columns, including the onezf pair, so saving
                    // this section leaves the others as they were.
                    string strSQL = "update Q_System_info set replacesay='" + rsay + "',isgg=" + sgg.ToString() + ",ggtime=" + sggtime.ToString() + ",islog=" + slog.ToString() + ",delay=" + sdelay.ToString() + ",bakopen=" + sbakopen + ",bakpath='" + sbakpath + "',baktime=" + sbaktime.ToString() + ",stopip='" + sstopip + "',onezfID='" + onezfID + "',onezfMD5='" + onezfMD5 + "'";

                    // Message and reurl are saved before the redirect so they go out with this
                    // response.
                    if (dataWrite(strSQL))
                    {
                        _mc.SaveCookie("Message", "恭喜，系统配置修改成功！正在返回…", 1);
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "系统配置修改失败，正在返回…", 1);
                    }
                    _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                    // Passing false lets the request finish without aborting the thread, so the
                    // redirect raises no exception into the catch below.
                    Response.Redirect("reurl.aspx", false);
                }
            }
            catch
            {
                // Any conversion or database error gives the same failure message and return page
                // as an update that reports no rows.
                _mc.SaveCookie("Message", "系统配置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                Response.Redirect("reurl.aspx", false);
            }
        }
        #endregion
        #region 主播配置
        protected void btnZBEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Page.IsValid)
                {
                    short skicking = Convert.ToInt16(dpkicking.SelectedValue);
                    string skickmsg = Myfuncation.Firecode(txtkickmsg.Text.Trim());
                    short sinvite = Convert.ToInt16(dpinvite.SelectedValue);
                    string sinvitecontent = Myfuncation.Firecode(txtinvitecontent.Text.Trim());
                    // pointline is parsed as Int32, so it takes values beyond the Int16 range that
                    // girlbl and the flags are limited to.
                    int spointline = Convert.ToInt32(txtpointline.Text.Trim());
                    short sgirlbl = Convert.ToInt16(txtgirlbl.Text.Trim());
                    // kickmsg and invitecontent are quoted literals after Firecode; the numeric
                    // values and flags are written bare.
                    string strSQL = "update Q_System_info set pointline=" + spointline.ToString() + ",girlbl=" + sgirlbl.ToString() + ",kicking=" + skicking.ToString() + ",kickmsg='" + skickmsg + "',invite=" + sinvite.ToString() + ",invitecontent='" + sinvitecontent + "'";
                    if (dataWrite(strSQL))
                    {
                        _mc.SaveCookie("Message", "恭喜，主播配置修改成功！正在返回…", 1);
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "主播配置修改失败，正在返回…", 1);
                    }
                    _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx", false);
                }
            }
            catch
            {
                _mc.SaveCookie("Message", "主播配置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                Response.Redirect("reurl.aspx", false);
            }
        }
        #endregion
        #region 会员配置
        protected void btnMemberEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Page.IsValid)
                {

                    // Every member-section input is parsed before any SQL is built, so one bad
                    // field stops the whole section from saving.
                    short sk = Convert.ToInt16(txtsk.Text.Trim());
                    double vvip0 = Convert.ToDouble(txtvip0.Text.Trim());
                    double vvip1 = Convert.ToDouble(txtvip1.Text.Trim());
                    double vvip2 = Convert.ToDouble(txtvip2.Text.Trim());
                    double vvip3 = Convert.ToDouble(txtvip3.Text.Trim());
                    int vv1days = Convert.ToInt32(txtvip1days.Text.Trim());
                    int vv2days = Convert.ToInt32(txtvip2days.Text.Trim());
                    int vv3days = Convert.ToInt32(txtvip3days.Text.Trim());
                    short vgsong = Convert.ToInt16(dpsong.SelectedValue);
                    short vfreeman = Convert.ToInt16(dpfreeman.SelectedValue);
                    short vsmanvod = Convert.ToInt16(dpsmanvod.SelectedValue);
                    short vmfkb = Convert.ToInt16(txtmfkb.Text.Trim());
                    // Parsed with ToInt16 though held in an int, so values above 32767 still throw
                    // and go to the catch.
                    int vfreetims=Convert.ToInt16(txtfreetims.Text.Trim());
                    short vip2freekui = Convert.ToInt16(txtvip2freekui.Text.Trim());
                    short vip3freekui= Convert.ToInt16(txtvip3freekui.Text.Trim());
                    // qiankb is the only Int32 among the member counts.
                    int vipqiankb = Convert.ToInt32(txtqiankb.Text.Trim());
                    // The VIP prices go in through double.ToString() and the day counts as
                    // integers; this section also owns svip0, freeman, smanvod, mfkb,
                    // freemanOvertimes, the two freekui fields and qiankb.
                    string strSQL = "update Q_System_info set sktime=" + sk.ToString() + ",vip0=" + vvip0.ToString() + ",vip1=" + vvip1.ToString() + ",vip2=" + vvip2.ToString() + ",vip3=" + vvip3.ToString() + ",vip1days=" + vv1days.ToString() + ",vip2days=" + vv2days.ToString() + ",vip3days=" + vv3days.ToString() + ",svip0=" + vgsong.ToString() + ",freeman=" + vfreeman.ToString() + ",smanvod=" + vsmanvod + ",mfkb=" + vmfkb + ",freemanOvertimes=" + vfreetims + ",vip2freekui=" + vip2freekui + ",vip3freekui=" + vip3freekui + ",qiankb=" + vipqiankb;
                    if (dataWrite(strSQL))
                    {
                        _mc.SaveCookie("Message", "恭喜，会员配置修改成功！正在返回…", 1);
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "会员配置修改失败，正在返回…", 1);
                    }
                    _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx", false);
                }
            }
            catch
            {
                _mc.SaveCookie("Message", "会员配置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                Response.Redirect("reurl.aspx", false);
            }
        }
        #endregion
        #region 联盟配置
        protected void btnUnionEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Page.IsValid)
                {
                    // The rates accept decimals, unlike the digit-only fields filtered on load.
                    double uniondp = Convert.ToDouble(txtuniondp.Text.Trim());
                    double uniondd = Convert.ToDouble(txtuniondd.Text.Trim());
                    string strSQL = "update Q_System_info set bp=" + uniondp.ToString() + ",bd=" + uniondd.ToString();
                    if (dataWrite(strSQL))
                    {
                        _mc.SaveCookie("Message", "恭喜，联盟配置修改成功！正在返回…", 1);
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "联盟配置修改失败，正在返回…", 1);
                    }
                    _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx", false);
                }
            }
            catch
            {
            }
        }
        #endregion
        #region 私聊配置
        protected void btnSLEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Page.IsValid)
                {
                    // stime, savetime and ktime must each fit in a short; scontinue comes from its
                    // drop-down.
                    short sstime = Convert.ToInt16(txtstime.Text.Trim());
                    short scontinue = Convert.ToInt16(dpscontinue.SelectedValue);
                    short savetime = Convert.ToInt16(txtsavetime.Text.Trim());
                    short sktime = Convert.ToInt16(txtktime.Text.Trim());
                    // Writes only the private-chat columns stime, scontinue, savetime and ktime.
                    string strSQL = "update Q_System_info set stime=" + sstime.ToString() + ",scontinue=" + scontinue.ToString() + ",savetime=" + savetime.ToString() + ",ktime=" + sktime.ToString();
                    if (dataWrite(strSQL))
                    {
                        _mc.SaveCookie("Message", "恭喜，私聊配置修改成功！正在返回…", 1);
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "私聊配置修改失败，正在返回…", 1);
                    }
                    _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx", false);
                }
            }
            catch
            {
                _mc.SaveCookie("Message", "私聊配置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                Response.Redirect("reurl.aspx", false);
            }
        }
        #endregion
        #region 监控配置
        protected void btnJKEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Page.IsValid)
                {
                    // isstop and issay are drop-down flags and nsaytime is a digit-only textbox.
                    short isstop = Convert.ToInt16(dpisstop.SelectedValue);
                    short issay = Convert.ToInt16(dpissay.SelectedValue);
                    short nsaytime = Convert.ToInt16(txtnsaytime.Text.Trim());
                    // Writes only the monitoring columns isstop, issay and nsaytime.
                    string strSQL = "update Q_System_info set isstop=" + isstop.ToString() + ",issay=" + issay.ToString() + ",nsaytime=" + nsaytime.ToString();
                    if (dataWrite(strSQL))
                    {
                        _mc.SaveCookie("Message", "恭喜，监控配置修改成功！正在返回…", 1);
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "监控配置修改失败，正在返回…", 1);
                    }
                    _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx", false);
                }
            }
            catch
            {
                _mc.SaveCookie("Message", "监控配置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                Response.Redirect("reurl.aspx", false);
            }
        }
        #endregion
        #region 视频配置
        protected void btnVODEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Page.IsValid)
                {
                    // All three video values come from digit-filtered textboxes and must each fit
                    // in a short.
                    short sftp = Convert.ToInt16(txtftp.Text.Trim());
                    short squality = Convert.ToInt16(txtquality.Text.Trim());
                    short sbandwidth = Convert.ToInt16(txtbandwidth.Text.Trim());
                    // Writes only the video columns ftp, quality and bandwidth.
                    string strSQL = "update Q_System_info set ftp=" + sftp.ToString() + ",quality=" + squality.ToString() + ",bandwidth=" + sbandwidth.ToString();
                    if (dataWrite(strSQL))
                    {
                        _mc.SaveCookie("Message", "恭喜，视频配置修改成功！正在返回…", 1);
                    }
                    else
                    {
                        _mc.SaveCookie("Message", "视频配置修改失败，正在返回…", 1);
                    }
                    _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx", false);
                }
            }
            catch
            {
                _mc.SaveCookie("Message", "视频配置修改失败，正在返回…", 1);
                _mc.SaveCookie("reurl", "Man_sys.aspx", 1);
                Response.Redirect("reurl.aspx", false);
            }
        }
        #endregion
        #region 自定义验证
        /// <summary>
        /// Accepts the delay when it is 0 or from 3 to 12 inclusive: 0 and 5 pass, 2 and 13 fail,
        /// and empty or non-numeric text throws and fails too.
        /// </summary>
        protected void CustomValidator1_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            try
            {
                // ToInt16 also throws for text beyond the short range, which the catch treats as
                // invalid.
                int cinput = Convert.ToInt16(txtdelay.Text.Trim());
                if ((cinput >= 3 && cinput <= 12) || cinput == 0)
                {
                    args.IsValid = true;
                }
                else
                {
                    args.IsValid = false;
                }
            }
            catch
            {
                args.IsValid = false;
            }
        }
        #endregion
    }
}
