namespace QCHAT2010v4_Admin
{
    public partial class QCHATVADM_indexLeft
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menulist;
    }
}
