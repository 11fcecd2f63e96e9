// Stand-in for the outside rich-text editor control Codefan.Controls.CodefanEditor:
// a multi-line text box whose Text round-trips through a postback (no editor toolbar).
using System.Web.UI.WebControls;

namespace Codefan.Controls
{
    public class CodefanEditor : TextBox
    {
        public CodefanEditor()
        {
            TextMode = TextBoxMode.MultiLine;
        }
    }
}
