/*
 * Handles the payment gateway's result notification, which arrives as a query string. It reads
 * orderid, opstate, ovalue and sign, and takes the key from the oneZfKey app setting, or from
 * GetServerSet.onezfMD5 when that setting is empty. It recomputes the MD5 signature and records
 * the order through AdmConfig.writeOrderReturn only when the signatures match and opstate is "0".
 * Any exception is logged and no reply is written.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace QCHAT2010v4_Admin
{
    namespace pay
    {
        public class CallBack : System.Web.UI.Page
        {
            protected void Page_Load(object sender, EventArgs e)
            {
                if (!IsPostBack)
                {
                    try
                    {
                        // A missing parameter makes Trim throw; the outer catch then logs the
                        // error and nothing is written to the response.
                        string b_orderId = Request.QueryString["orderid"].Trim(); //商户订单号，不超过50字符，无特殊字符。
                        string b_opState = Request.QueryString["opstate"].Trim();//充值状态:0-充值成功，-1-充值失败 
                        string b_oValue = Request.QueryString["ovalue"].Trim(); //扣费金额
                        string b_sign = Request.QueryString["sign"].Trim(); //签名数据

                        string oneZfKey = "";
                        try
                        {
                            oneZfKey = System.Configuration.ConfigurationManager.AppSettings["oneZfKey"];//第一支付Key
                        }
                        catch
                        {
                            oneZfKey = "";
                        }
                        if (oneZfKey == "")
                        {
                            GetServerSet model = new GetServerSet();
                            oneZfKey = model.onezfMD5;
                        }
                        //验证签名
                        string SignSourceData = "orderid=" + b_orderId + "&opstate=" + b_opState + "&ovalue=" + b_oValue + oneZfKey;//签名字符串                        
                        // HashPasswordForStoringInConfigFile returns uppercase hex, so ToLower is
                        // needed before the case-sensitive comparison with sign.
                        string SignData = FormsAuthentication.HashPasswordForStoringInConfigFile(SignSourceData, "MD5").ToLower();
                        if (b_sign == SignData && b_opState == "0")
                        {
                            double dtAmount = Convert.ToDouble(b_oValue);
                            QCHAT_Code.AdmConfig.writeOrderReturn(b_orderId, dtAmount, Request.UserHostAddress);
                        }
                        // The same reply is written for accepted and rejected notifications, as
                        // long as nothing above threw.
                        Response.Write("opstate=0");
                    }
                    catch (Exception ex)
                    {
                        QCHAT_Code.Log.error("第一支付下行接口", ex.ToString());
                    }
                }
            }
        }
    }
}
