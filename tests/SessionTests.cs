/*
 * Tests for admin login, for the guard that redirects pages without a session, and for postbacks
 * replayed without a session. Cookie-less Browsers stand for logged-out users, and site.Admin()
 * supplies a logged-in one. The stale-postback test copies a logged-in page's HTML into a
 * cookie-less Browser and posts it, then checks in the database that nothing changed.
 */
using System.Net;
using Xunit;

namespace QCHAT.Tests;

[Collection("site")]
public class SessionTests(Site site)
{
    [Fact]
    public void LoginGivesFramesetAndTopShowsAccount()
    {
        // Reads the admin's login counter first, because other tests also log in and the check is
        // a +1 relative to it.
        string before = site.Scalar("select logsum from Q_Manager_info where account='admin'");
        var b = new Browser(site.Url);
        var page = b.Login("admin", "admin888");
        // After a successful login the CheckCode cookie is gone.
        Assert.Null(b.Cookie("CheckCode"));
        Assert.Contains("src=\"indexTop.aspx\"", page.Body);
        Assert.Contains("src=\"indexLeft.aspx\"", page.Body);
        Assert.Contains("name=\"main\"", page.Body);
        Assert.Equal(int.Parse(before) + 1, int.Parse(site.Scalar("select logsum from Q_Manager_info where account='admin'")));
        var top = b.Get("indexTop.aspx").Body;
        Assert.Contains(">admin</span>", top);
        // The txt cookie set at login holds the last-login text, and the top frame must show that
        // same text.
        Assert.Contains(b.Cookie("txt"), top);
        Assert.Matches("第一次登陆|上次登陆", b.Cookie("txt"));
    }

    [Fact]
    public void WrongPasswordAndWrongCodeAreRefused()
    {
        var b = new Browser(site.Url);
        Assert.Contains("帐号密码不正确", b.Login("admin", "wrong").Body);
        Assert.Contains("验证码错误", b.Login("admin", "admin888", "XXXX").Body);
        // Last is the response to the failed login, which must not contain the frameset.
        Assert.DoesNotContain("indexTop.aspx", b.Last.Body);
        // Without a session the top frame only returns a script that blanks the page.
        Assert.Contains("<script>window.document.location.href='about:blank'</script>", b.Get("indexTop.aspx").Body);
    }

    [Fact]
    public void GuardedPageWithoutLoginGivesOnlyTheRedirect()
    {
        var b = new Browser(site.Url);
        var page = b.Get("Channel.aspx");
        // A guarded page without login answers 302 to reurl.aspx and its body must not leak the
        // form.
        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.EndsWith("reurl.aspx", page.Location);
        Assert.DoesNotContain("txtbankpoint", page.Body);
        var reurl = b.Get("reurl.aspx").Body;
        Assert.Contains("window.top.location.href='Login.html'", reurl);
    }

    [Fact]
    public void PostbackAfterSessionEndedChangesNothing()
    {
        var admin = site.Admin();
        admin.Get("Channel.aspx");
        // The stale Browser has the admin's last page, including its hidden fields, but no
        // cookies. With get: false the postback reuses that HTML and is sent without a session.
        var stale = new Browser(site.Url) { Last = admin.Last };
        var page = stale.PostBack("Channel.aspx", new() { ["txtbankpoint"] = "77" }, button: "btnEdit", get: false);
        Assert.Equal(HttpStatusCode.Found, page.Status);
        // The redirect alone is not enough; the rate must also be unchanged in the database.
        Assert.NotEqual("77", site.Scalar("select cpoint from Q_Order_class where cid=1"));

        site.Member("ses_pay");
        site.Exec("insert into Q_goods_info (goodsName,goodsType,goodsPoint,goodsPath,px,goodsClass) values ('ses_gift','花',1,'a.gif',1,1)");
        var account = new Dictionary<string, string> { ["txtpwd"] = "abc123", ["txtrepwd"] = "abc123" };
        // Runs the same replay against five forms: the admin loads each page to set Last, then a
        // cookie-less Browser posts it.
        foreach (var (path, fields, button) in new (string, Dictionary<string, string>, string)[] {
            ("Recharge.aspx", new() { ["txtaccount"] = "ses_pay", ["txtKB"] = "100", ["txtRMB"] = "0" }, "btnPay"),
            ("GirlManager_Add.aspx", new(account) { ["txtAccount"] = "ses_gm" }, "btnAdd"),
            ("Manager_Add.aspx", new(account) { ["txtAccount"] = "ses_mg" }, "btnAdd"),
            ("Gift_Add.aspx", new() { ["txttitle"] = "ses_new", ["txttp"] = "花", ["txtport"] = "1", ["txtpic"] = "a.gif", ["txtpx"] = "1" }, "btnAdd"),
            ("Gift_Edit.aspx?goodsid=" + site.Scalar("select goodsid from Q_goods_info where goodsName='ses_gift'"), new() { ["txttitle"] = "ses_edit" }, "btnEdit") })
        {
            admin.Get(path);
            Assert.Equal(HttpStatusCode.Found, new Browser(site.Url) { Last = admin.Last }.PostBack(path, fields, button: button, get: false).Status);
        }
        // All four counts must stay zero: no points credited, no accounts created, and the gift
        // neither added nor renamed.
        Assert.Equal("0|0|0|0", site.Scalar("select (select remainPoint from Q_member_balance where manid='ses_pay')||'|'||(select count(*) from Q_GirlManager where account='ses_gm')"
            + "||'|'||(select count(*) from Q_Manager where account='ses_mg')||'|'||(select count(*) from Q_goods_info where goodsName in ('ses_new','ses_edit'))"));
        // Removes the seeded gift because the database is shared with later tests.
        site.Exec("delete from Q_goods_info where goodsName='ses_gift'");
    }

    [Fact]
    public void LeftMenuOnlyWithLogin()
    {
        // The left menu without a session has no Member link, while the logged-in menu has the
        // full links.
        Assert.DoesNotContain("Member.aspx", new Browser(site.Url).Get("indexLeft.aspx").Body);
        var menu = site.Admin().Get("indexLeft.aspx").Body;
        Assert.Contains("<a href='Member.aspx' target='main'>会员查询</a>", menu);
        Assert.Contains("<a href='Recharge.aspx' target='main'>在线充值</a>", menu);
    }
}
