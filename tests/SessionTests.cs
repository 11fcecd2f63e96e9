using System.Net;
using Xunit;

namespace QCHAT.Tests;

[Collection("site")]
public class SessionTests(Site site)
{
    [Fact]
    public void LoginGivesFramesetAndTopShowsAccount()
    {
        string before = site.Scalar("select logsum from Q_Manager_info where account='admin'");
        var b = new Browser(site.Url);
        var page = b.Login("admin", "admin888");
        Assert.Contains("src=\"indexTop.aspx\"", page.Body);
        Assert.Contains("src=\"indexLeft.aspx\"", page.Body);
        Assert.Contains("name=\"main\"", page.Body);
        Assert.Equal(int.Parse(before) + 1, int.Parse(site.Scalar("select logsum from Q_Manager_info where account='admin'")));
        var top = b.Get("indexTop.aspx").Body;
        Assert.Contains(">admin</span>", top);
        Assert.Contains(b.Cookie("txt"), top);
        Assert.Matches("第一次登陆|上次登陆", b.Cookie("txt"));
    }

    [Fact]
    public void WrongPasswordAndWrongCodeAreRefused()
    {
        var b = new Browser(site.Url);
        Assert.Contains("帐号密码不正确", b.Login("admin", "wrong").Body);
        Assert.Contains("验证码错误", b.Login("admin", "admin888", "XXXX").Body);
        Assert.DoesNotContain("indexTop.aspx", b.Last.Body);
        Assert.Contains("<script>window.document.location.href='about:blank'</script>", b.Get("indexTop.aspx").Body);
    }

    [Fact]
    public void GuardedPageWithoutLoginGivesOnlyTheRedirect()
    {
        var b = new Browser(site.Url);
        var page = b.Get("Channel.aspx");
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
        var stale = new Browser(site.Url) { Last = admin.Last };
        var page = stale.PostBack("Channel.aspx", new() { ["txtbankpoint"] = "77" }, button: "btnEdit", get: false);
        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.NotEqual("77", site.Scalar("select cpoint from Q_Order_class where cid=1"));
    }

    [Fact]
    public void LeftMenuOnlyWithLogin()
    {
        Assert.DoesNotContain("Member.aspx", new Browser(site.Url).Get("indexLeft.aspx").Body);
        var menu = site.Admin().Get("indexLeft.aspx").Body;
        Assert.Contains("<a href='Member.aspx' target='main'>会员查询</a>", menu);
        Assert.Contains("<a href='Recharge.aspx' target='main'>在线充值</a>", menu);
    }
}
