namespace QCHAT2010v4_Admin
{
    public partial class QCHATVADM_GirlList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::MyPaperControls.MyPaper MyPaper1;
    }
}
