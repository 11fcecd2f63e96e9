/*
 * Draws a pager as a div showing the record count, the current page and first, previous, next and
 * last links. PageSize, RecordCount and an optional link prefix are kept in ViewState. The current
 * page is read from the PageNo query value on each access and clamped to the page range.
 * DataSet_StartIndex turns that page into a zero-based row offset for the caller's query.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MyPaperControls
{
    /// <summary>
    /// 分页控件：按查询字符串 PageNo 分页，链接为 PageUrl + "PageNo=" + 页码
    /// </summary>
    public class MyPaper : WebControl
    {
        public int PageSize
        {
            get { return ViewState["PageSize"] == null ? 20 : (int)ViewState["PageSize"]; }
            set { ViewState["PageSize"] = value; }
        }

        public int RecordCount
        {
            get { return ViewState["RecordCount"] == null ? 0 : (int)ViewState["RecordCount"]; }
            set { ViewState["RecordCount"] = value; }
        }

        /// <summary>页码链接的前缀，未设置时为去掉PageNo的当前查询字符串</summary>
        public string PageUrl
        {
            get
            {
                if (ViewState["PageUrl"] != null)
                    return (string)ViewState["PageUrl"];
                // The built prefix keeps every other query pair, each followed by '&', so
                // appending PageNo=n gives a full query such as ?id=5&PageNo=2.
                string url = "?";
                foreach (string key in HttpContext.Current.Request.QueryString.AllKeys)
                    if (key != null && key != "PageNo")
                        url += key + "=" + HttpUtility.UrlEncode(HttpContext.Current.Request.QueryString[key]) + "&";
                return url;
            }
            set { ViewState["PageUrl"] = value; }
        }

        public int PageCount
        {
            // Ceiling division with a floor of one page: 45 records at 20 per page give (45+19)/20
            // = 3, and 0 records give 1.
            get { return Math.Max(1, (RecordCount + PageSize - 1) / PageSize); }
        }

        /// <summary>当前页，取查询字符串PageNo，限定在1到总页数之间</summary>
        public int CurrentPage
        {
            get
            {
                int page;
                if (!int.TryParse(HttpContext.Current.Request.QueryString["PageNo"], out page) || page < 1)
                    page = 1;
                // A too-large PageNo shows the last page, so PageNo=9 with 3 pages gives 3.
                return Math.Min(page, PageCount);
            }
        }

        public int DataSet_StartIndex
        {
            // Page 3 at 20 per page gives offset 40.
            get { return (CurrentPage - 1) * PageSize; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!Enabled)
                return;
            int page = CurrentPage;
            writer.Write("<div class=\"paper\">共 " + RecordCount + " 条记录 第 " + page + "/" + PageCount + " 页 ");
            // Previous and next are clamped, so on the first or last page they link to the current
            // page.
            writer.Write(Link(1, "首页") + " " + Link(Math.Max(1, page - 1), "上一页") + " " + Link(Math.Min(PageCount, page + 1), "下一页") + " " + Link(PageCount, "尾页"));
            writer.Write("</div>");
        }

        private string Link(int page, string text)
        {
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(PageUrl + "PageNo=" + page) + "\">" + text + "</a>";
        }
    }
}
