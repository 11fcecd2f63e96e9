/*
 * Drives the admin pages for system settings, bulletins, host administrators, help articles, news
 * and support tickets through a logged-in Browser from site.Admin(). Each test issues GETs and
 * WebForms postbacks, then checks three things: the HTTP status, the Message and reurl cookies
 * left by a redirect, and the database, read back through site.Scalar or seeded with site.Exec.
 * Rows created here carry an H9 prefix so that title lookups can find them.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace QCHAT.Tests;

/// <summary>
/// xUnit runs every class in the "site" collection against one shared Site fixture and never in
/// parallel, so database changes made here are visible to the other tests.
/// </summary>
[Collection("site")]
public class SystemTests(Site site)
{
    /// <summary>
    /// This is a format template for Col, which drops a column name into it; Col("delay") runs
    /// "select delay from Q_System_info" and returns the value as a string, so comparisons are
    /// textual, such as "35.5".
    /// </summary>
    const string Sys = "select {0} from Q_System_info";

    /// <summary>页面里 text 之后第一个 id 以 suffix 结尾的回发目标</summary>
    string Col(string col) => site.Scalar(string.Format(Sys, col));

    [Fact]
    public void ManSysEachSectionSavesOnlyItsOwnSettings()
    {
        var b = site.Admin();
        var page = b.Get("Man_sys.aspx").Body;
        Assert.Contains("value=\"1000\"", page);   // pointline
        Assert.Contains("qchatkey", page);         // onezfMD5
        // Each row holds the section's submit button, the textbox it owns, a new value, the
        // Q_System_info column that stores it, and the section name that appears inside the
        // success message.
        var cases = new (string button, string field, string value, string col, string msg)[]
        {
            ("btnSYSEdit", "txtdelay", "5", "delay", "系统配置"),
            ("btnZBEdit", "txtpointline", "2000", "pointline", "主播配置"),
            ("btnMemberEdit", "txtvip1", "35.5", "vip1", "会员配置"),
            ("btnUnionEdit", "txtuniondp", "0.4", "bp", "联盟配置"),
            ("btnSLEdit", "txtstime", "40", "stime", "私聊配置"),
            ("btnJKEdit", "txtnsaytime", "9", "nsaytime", "监控配置"),
            ("btnVODEdit", "txtbandwidth", "300", "bandwidth", "视频配置"),
        };
        try
        {
            for (int i = 0; i < cases.Length; i++)
            {
                var c = cases[i];
                // Pairs each case with the next one, wrapping around so the last case pairs with
                // case 0's txtdelay. The neighbour's field is posted as "7" in the same request,
                // and its column must keep its earlier value, which shows a button saves only its
                // own section.
                var other = cases[(i + 1) % cases.Length];
                string before = Col(other.col);
                var r = b.PostBack("Man_sys.aspx", new() { [c.field] = c.value, [other.field] = "7" }, button: c.button);
                // A successful save answers with a 302 redirect and reports through cookies rather
                // than in the body.
                Assert.Equal(HttpStatusCode.Found, r.Status);
                Assert.Equal("恭喜，" + c.msg + "修改成功！正在返回…", b.Cookie("Message"));
                Assert.Equal("Man_sys.aspx", b.Cookie("reurl"));
                Assert.Equal(c.value, Col(c.col));
                Assert.Equal(before, Col(other.col));
            }
            // The vip1 value saved earlier in the loop must be rendered back into the form.
            Assert.Contains("value=\"35.5\"", b.Get("Man_sys.aspx").Body);
        }
        finally
        {
            // Restores every column the cases touch to its baseline, even when an assertion fails
            // partway through, so later tests on the shared database see the seeded settings.
            site.Exec("update Q_System_info set delay=0,pointline=1000,vip1=30,bp=0.3,stime=30,nsaytime=5,bandwidth=256");
        }
    }

    [Fact]
    public void ManSysValidatorsRefuseBadInput()
    {
        var b = site.Admin();
        // Each row adds the id of the validator span and the message it must show; delay is tried
        // just below and just above its allowed range.
        var refused = new (string button, string field, string value, string col, string validator, string msg)[]
        {
            ("btnSYSEdit", "txtdelay", "2", "delay", "CustomValidator1", "延时只能为0或3至12秒"),
            ("btnSYSEdit", "txtdelay", "13", "delay", "CustomValidator1", "延时只能为0或3至12秒"),
            ("btnZBEdit", "txtpointline", "", "pointline", "RequiredFieldValidator6", "请填写提现最低点数"),
            ("btnZBEdit", "txtgirlbl", "5a", "girlbl", "RegularExpressionValidator6", "只能填写整数"),
            ("btnMemberEdit", "txtvip2", "abc", "vip2", "RegularExpressionValidator8", "只能填写数字"),
            ("btnMemberEdit", "txtvip3days", "", "vip3days", "RequiredFieldValidator12", "请填写天数"),
            ("btnUnionEdit", "txtuniondd", "0,5", "bd", "RegularExpressionValidator2", "只能填写数字，如0.05"),
            ("btnVODEdit", "txtftp", "x", "ftp", "RegularExpressionValidator16", "只能填写整数"),
        };
        foreach (var c in refused)
        {
            string before = Col(c.col);
            var r = b.PostBack("Man_sys.aspx", new() { [c.field] = c.value }, button: c.button);
            // A refused postback re-renders the page with status 200 instead of redirecting.
            Assert.Equal(HttpStatusCode.OK, r.Status);
            // The message must be the first text inside the span with that exact id; the message
            // is inserted into the pattern as raw regex text.
            Assert.Matches("<span id=\"" + c.validator + "\"[^>]*>" + c.msg + "<", r.Body);
            Assert.Equal(before, Col(c.col));
        }
    }

    [Fact]
    public void BulletinsAddEditCancelDelete()
    {
        var b = site.Admin();
        b.PostBack("GGLIST.aspx", new() { ["txtgg"] = "H9公告一" }, button: "btnAdd");
        Assert.Contains("H9公告一", b.Last.Body);
        string bid = site.Scalar("select bid from Q_Bulletin where btitle='H9公告一'");
        Assert.NotEqual("", bid);

        // A title of only spaces must not add a row, so the count is taken before and compared
        // after.
        int count = int.Parse(site.Scalar("select count(*) from Q_Bulletin"));
        b.PostBack("GGLIST.aspx", new() { ["txtgg"] = "  " }, button: "btnAdd");
        Assert.Equal(count, int.Parse(site.Scalar("select count(*) from Q_Bulletin")));

        // Pulls the postback target of the update link out of whatever page b.Last holds at call
        // time, so it only works after a row is in edit mode. The quotes appear HTML-encoded as
        // &#39;, and the result is an empty string when nothing matches.
        string Update() => Regex.Match(b.Last.Body, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">更新").Groups[1].Value;
        // Puts a fresh list page into b.Last before the grid postbacks that follow.
        b.Get("GGLIST.aspx");
        // 编辑第一行（最新的一条）、空标题更新不改、取消、改名、删除
        b.PostBack("GGLIST.aspx", new() { ["__EVENTARGUMENT"] = "Edit$0" }, target: "Gvlist", get: false);
        Assert.Equal("H9公告一", Browser.Fields(b.Last.Body)["Gvlist$ctl02$txtgg"]);
        // Updating with an empty title must leave the stored title unchanged.
        b.PostBack("GGLIST.aspx", new() { ["Gvlist$ctl02$txtgg"] = "" }, target: Update(), get: false);
        Assert.Equal("H9公告一", site.Scalar("select btitle from Q_Bulletin where bid=" + bid));
        b.PostBack("GGLIST.aspx", new() { ["__EVENTARGUMENT"] = "Edit$0" }, target: "Gvlist", get: false);
        // The typed value is thrown away on Cancel, and the grid leaves edit mode, so the row
        // textbox disappears.
        b.PostBack("GGLIST.aspx", new() { ["Gvlist$ctl02$txtgg"] = "丢弃", ["__EVENTARGUMENT"] = "Cancel$0" }, target: "Gvlist", get: false);
        Assert.DoesNotContain("Gvlist$ctl02$txtgg", b.Last.Body);
        b.PostBack("GGLIST.aspx", new() { ["__EVENTARGUMENT"] = "Edit$0" }, target: "Gvlist", get: false);
        b.PostBack("GGLIST.aspx", new() { ["Gvlist$ctl02$txtgg"] = "H9公告改" }, target: Update(), get: false);
        Assert.Equal("H9公告改", site.Scalar("select btitle from Q_Bulletin where bid=" + bid));
        Assert.Contains("H9公告改", b.Last.Body);
        b.PostBack("GGLIST.aspx", new() { ["__EVENTARGUMENT"] = "Delete$0" }, target: "Gvlist");
        Assert.Equal("0", site.Scalar("select count(*) from Q_Bulletin where bid=" + bid));
        Assert.DoesNotContain("H9公告改", b.Last.Body);
    }

    [Fact]
    public void HostManagerDeletesDeputyButNotMainAdmin()
    {
        // Inserts an administrator of type 1 and one of type 2 under host 1; the page must refuse
        // to delete the first and must delete the second.
        site.Exec("insert into Q_Admin_info (account,hostid,type) values ('h9main',1,1)");
        site.Exec("insert into Q_Admin_info (account,hostid,type) values ('h9fu',1,2)");
        var b = site.Admin();
        var list = b.Get("HostManager.aspx").Body;
        Assert.Matches("h9main</td><td>主站", list);

        // Finds the delete link in the row containing h9main. Both targets come from the same list
        // fetched before any deletion, which holds because the first delete is refused and the
        // rows do not move.
        b.PostBack("HostManager.aspx", target: Browser.Target(list, "h9main", "lbDel"));
        Assert.Equal("对不起，分站主管理员无法删除，请从服务端高级管理中删除相应分站！正在返回…", b.Cookie("Message"));
        Assert.Equal("1", site.Scalar("select count(*) from Q_Admin_info where account='h9main'"));

        b.PostBack("HostManager.aspx", target: Browser.Target(list, "h9fu", "lbDel"));
        Assert.Equal("恭喜，副管理员帐号删除成功！正在返回…", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select count(*) from Q_Admin_info where account='h9fu'"));
        Assert.EndsWith("HostManager.aspx", b.Cookie("reurl"));
    }

    [Fact]
    public void HelpAddWithHtmlThenListPagedAndDelete()
    {
        var b = site.Admin();
        // The editor content includes a script block, an onerror handler and a javascript: link,
        // so the stored body shows how the page filters HTML.
        var r = b.PostBack("HelpAdd.aspx", new() { ["txttitle"] = "H9帮助", ["dphelp"] = "3", ["CodefanEditor1"] = "<p>充值<b>说明</b><img src=\"a.gif\" onerror=\"x()\"><a href=\"javascript:x()\">k</a></p><script>x()</script>" }, button: "btnAdd");
        Assert.Equal(HttpStatusCode.Found, r.Status);
        Assert.Equal("恭喜，帮助说明添加成功！正在返回…", b.Cookie("Message"));
        Assert.Equal("HelpList.aspx", b.Cookie("reurl"));
        // Expected result: the script block is removed, the onerror attribute is stripped and
        // leaves a space behind, and the javascript: prefix is dropped from the href. The ||
        // operator concatenates body and type in SQLite.
        Assert.Equal("<p>充值<b>说明</b><img src=\"a.gif\" ><a href=\"x()\">k</a></p>|3", site.Scalar("select hbody||'|'||htype from Q_help where htitle='H9帮助'"));

        // An empty title is refused with a 200 re-render. The count of 1 is the H9帮助 row alone,
        // which proves no row with an empty title was added.
        b.PostBack("HelpAdd.aspx", new() { ["txttitle"] = "", ["CodefanEditor1"] = "x" }, button: "btnAdd");
        Assert.Equal(HttpStatusCode.OK, b.Last.Status);
        Assert.Equal("1", site.Scalar("select count(*) from Q_help where htitle='H9帮助' or htitle=''"));

        // Adds 20 newer rows so the list, which shows newest first, pushes H9帮助 onto page 2, where
        // its delete link is then found.
        for (int i = 1; i <= 20; i++)
            site.Exec($"insert into Q_help (htitle,hbody,htype) values ('H9页{i:00}','x',1)");
        var page1 = b.Get("HelpList.aspx").Body;
        Assert.Contains("H9页20", page1);
        Assert.DoesNotContain("H9帮助", page1);
        Assert.Contains("href=\"?PageNo=2\"", page1);
        var page2 = b.Get("HelpList.aspx?PageNo=2").Body;
        Assert.Contains("H9帮助", page2);

        // The delete is posted from the page-2 URL, and reurl keeps PageNo=2 so the redirect
        // returns to the same page.
        b.PostBack("HelpList.aspx?PageNo=2", target: Browser.Target(page2, "H9帮助", "lbDel"));
        Assert.Equal("恭喜，帮助说明删除成功！正在返回…", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select count(*) from Q_help where htitle='H9帮助'"));
        Assert.EndsWith("HelpList.aspx?PageNo=2", b.Cookie("reurl"));
    }

    [Fact]
    public void NewsEditSavesTitleBodyAndSubsiteThenDelete()
    {
        // Creates a sub-site whose hid becomes the dphost value, so moving the news item shows up
        // as a new host title in the list.
        site.Exec("insert into Q_Host_Class (hostTitel,hostip) values ('H9分站','127.0.0.9')");
        string hid = site.Scalar("select hid from Q_Host_Class where hostTitel='H9分站'");
        site.Exec("insert into Q_Union_News (qtitle,qbody,hostid) values ('H9新闻','<p>旧</p>',1)");
        string qid = site.Scalar("select qid from Q_Union_News where qtitle='H9新闻'");
        var b = site.Admin();
        var list = b.Get("NewList.aspx").Body;
        Assert.Matches("H9新闻</td><td>主站", list);
        Assert.Contains("共 ", list);

        var r = b.PostBack("NewList.aspx", target: Browser.Target(list, "H9新闻", "lbEdit"));
        Assert.EndsWith("NewEdit.aspx?nid=" + qid, r.Location);
        Assert.Contains("value=\"H9新闻\"", b.Get("NewEdit.aspx?nid=" + qid).Body);
        r = b.PostBack("NewEdit.aspx?nid=" + qid, new() { ["txttitle"] = "H9新闻改", ["CodefanEditor1"] = "<p>新<i>内容</i></p>", ["dphost"] = hid }, button: "btnAdd");
        Assert.Equal("恭喜，联盟新闻公告修改成功！正在返回…", b.Cookie("Message"));
        Assert.Equal("NewList.aspx", b.Cookie("reurl"));
        Assert.Equal("H9新闻改|<p>新<i>内容</i></p>|" + hid, site.Scalar("select qtitle||'|'||qbody||'|'||hostid from Q_Union_News where qid=" + qid));

        // Both a non-numeric id and an id with no row must redirect back to the list.
        foreach (var bad in new[] { "abc", "999999" })
        {
            r = b.Get("NewEdit.aspx?nid=" + bad);
            Assert.Equal(HttpStatusCode.Found, r.Status);
            Assert.EndsWith("NewList.aspx", r.Location);
        }

        list = b.Get("NewList.aspx").Body;
        Assert.Matches("H9新闻改</td><td>H9分站", list);
        b.PostBack("NewList.aspx", target: Browser.Target(list, "H9新闻改", "lbDel"));
        Assert.Equal("恭喜，新闻公告删除成功！正在返回…", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select count(*) from Q_Union_News where qid=" + qid));
    }

    [Fact]
    public void SupportListsTicketsUnhandledFirst()
    {
        // Tickets are inserted in eyes order 3, 1, 2, and the list must show them as 1, 2, 3.
        // Requiring a > 0 also fails the test if the first title is missing, since IndexOf returns
        // -1.
        site.Exec("insert into QC_Help (hostid,etitle,etype,eyes) values (1,'H9已处理','充值',3)");
        site.Exec("insert into QC_Help (hostid,etitle,etype,eyes) values (1,'H9未处理','视频',1)");
        site.Exec("insert into QC_Help (hostid,etitle,etype,eyes) values (1,'H9处理中','其他',2)");
        var b = site.Admin();
        var list = b.Get("Support.aspx").Body;
        int a = list.IndexOf("H9未处理"), m = list.IndexOf("H9处理中"), d = list.IndexOf("H9已处理");
        Assert.True(a > 0 && a < m && m < d);
        Assert.Contains("<td>主站</td><td>H9未处理</td><td>视频</td><td><font color=red>尚未处理</font></td>", list);
        Assert.Contains("共 ", list);
        string eid = site.Scalar("select eid from QC_Help where etitle='H9未处理'");
        // The lbShow link in the unhandled ticket's row must redirect to its detail page by eid.
        var r = b.PostBack("Support.aspx", target: Browser.Target(list, "H9未处理", "lbShow"));
        Assert.EndsWith("Support_Show.aspx?eid=" + eid, r.Location);
    }
}
