/*
 * Tests the host-manager pages and the exchange and gift queries reached from a host's row. Rows
 * are seeded directly with site.Exec and site.Member, pages are driven by Browser gets and
 * postbacks, and results are read from cookies, redirect locations, page text and site.Scalar. The
 * query tests show that totals count only rows that are included, and that lbEdit flips a row
 * between included and excluded.
 */
using System.Net;
using Xunit;

namespace QCHAT.Tests;

[Collection("site")]
public class GirlTests(Site site)
{
    /// <summary>列表中含rowText那一行的LinkButton的UniqueID</summary>
    string Manager(string acc)
    {
        // Inserts the manager directly with password x, host 1 and isstop 0. The account must be
        // unique because the gid is read back by account.
        site.Exec($"insert into Q_GirlManager (account,password,hostid,isstop) values ('{acc}','x',1,0)");
        // Returns the generated gid as text, ready to paste into URLs and SQL.
        return site.Scalar($"select gid from Q_GirlManager where account='{acc}'");
    }

    [Fact]
    public void AddManagerAndItsRules()
    {
        var b = site.Admin();
        // Builds the add form on host 1 from account, password and repeated password.
        Dictionary<string, string> Form(string acc, string pwd, string re) => new() { ["txtAccount"] = acc, ["txtpwd"] = pwd, ["txtrepwd"] = re, ["dphost"] = "1" };
        var page = b.PostBack("GirlManager_Add.aspx", Form("gm8_add", "abc123", "abc123"), button: "btnAdd");
        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.Contains("gm8_add添加成功", b.Cookie("Message"));
        // password<>'' shows something was stored, and 1|0 shows a new manager starts on host 1
        // without restriction.
        Assert.Equal("1|0", site.Scalar("select hostid||'|'||isstop from Q_GirlManager where account='gm8_add' and password<>''"));
        Assert.Contains("该帐号已经存在", b.PostBack("GirlManager_Add.aspx", Form("gm8_add", "abc123", "abc123"), button: "btnAdd").Body);
        // g8 has two characters, one below the 3 minimum.
        Assert.Contains("帐号长度须为3-12个字符", b.PostBack("GirlManager_Add.aspx", Form("g8", "abc123", "abc123"), button: "btnAdd").Body);
        // abc has three characters, below the 6 minimum.
        Assert.Contains("密码长度须为6-16个字符", b.PostBack("GirlManager_Add.aspx", Form("gm8_add2", "abc", "abc"), button: "btnAdd").Body);
        Assert.Contains("两次输入的密码不一致", b.PostBack("GirlManager_Add.aspx", Form("gm8_add2", "abc123", "abc124"), button: "btnAdd").Body);
        // Only gm8_add exists, so none of the refused attempts inserted a row.
        Assert.Equal("1", site.Scalar("select count(*) from Q_GirlManager where account like 'gm8_add%' or account='g8'"));
    }

    [Fact]
    public void ListStopsEditsAndOpensHosts()
    {
        string gid = Manager("gm8_list");
        var b = site.Admin();
        var html = b.Get("GirlManager.aspx").Body;
        // hostid 1 is shown by its subsite title beside the account.
        Assert.Contains("<td>gm8_list</td><td>主站</td>", html);
        b.PostBack("GirlManager.aspx", target: Browser.Target(html, "<td>gm8_list</td>", "lbStop"));
        Assert.Contains("限制登陆成功", b.Cookie("Message"));
        Assert.Equal("1", site.Scalar($"select isstop from Q_GirlManager where gid={gid}"));
        // The first page's html is reused: the same button flips isstop back from 1 to 0.
        b.PostBack("GirlManager.aspx", target: Browser.Target(html, "<td>gm8_list</td>", "lbStop"));
        Assert.Contains("取消限制登陆成功", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar($"select isstop from Q_GirlManager where gid={gid}"));
        // The edit and host-list buttons both redirect with the gid as Mid.
        Assert.EndsWith("GirlManager_Edit.aspx?Mid=" + gid, b.PostBack("GirlManager.aspx", target: Browser.Target(html, "<td>gm8_list</td>", "lbEdit")).Location);
        Assert.EndsWith("GirlList.aspx?Mid=" + gid, b.PostBack("GirlManager.aspx", target: Browser.Target(html, "<td>gm8_list</td>", "lbGirl")).Location);
    }

    [Fact]
    public void DeleteIsRefusedWhileManagerHasHosts()
    {
        string gid = Manager("gm8_del");
        // Seeding with 6 gives the member a Q_girl_info row, which the next line links to the
        // manager.
        site.Member("gm8_delhost", 6);
        site.Exec($"update Q_girl_info set isManager={gid} where girlid='gm8_delhost'");
        var b = site.Admin();
        b.PostBack("GirlManager.aspx", target: Browser.Target(b.Get("GirlManager.aspx").Body, "<td>gm8_del</td>", "lbDel"));
        // While a host points at the manager, deletion is refused and the row stays.
        Assert.Contains("已经拥有下级主播", b.Cookie("Message"));
        Assert.Equal("1", site.Scalar($"select count(*) from Q_GirlManager where gid={gid}"));
        // Setting isManager to 0 on the host is enough for the same delete to succeed.
        site.Exec("update Q_girl_info set isManager=0 where girlid='gm8_delhost'");
        b.PostBack("GirlManager.aspx", target: Browser.Target(b.Get("GirlManager.aspx").Body, "<td>gm8_del</td>", "lbDel"));
        Assert.Contains("经理人删除成功", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar($"select count(*) from Q_GirlManager where gid={gid}"));
    }

    [Fact]
    public void EditSetsPasswordAndSubsite()
    {
        string gid = Manager("gm8_edit");
        // A second subsite lets the edit move the manager off host 1.
        site.Exec("insert into Q_Host_Class (hostTitel,hostip) values ('分站八','')");
        string hid = site.Scalar("select hid from Q_Host_Class where hostTitel='分站八'");
        var b = site.Admin();
        string path = "GirlManager_Edit.aspx?Mid=" + gid;
        Assert.Contains("gm8_edit</span>", b.Get(path).Body);
        // Mismatched passwords reject the whole save, so the host stays 1 even though dphost was
        // changed.
        Assert.Contains("两次输入的密码不一致", b.PostBack(path, new() { ["txtpwd"] = "newpass1", ["txtrepwd"] = "newpass2", ["dphost"] = hid }, button: "btnEdit").Body);
        Assert.Equal("x|1", site.Scalar($"select password||'|'||hostid from Q_GirlManager where gid={gid}"));
        b.PostBack(path, new() { ["txtpwd"] = "newpass1", ["txtrepwd"] = "newpass1", ["dphost"] = hid }, button: "btnEdit");
        Assert.Contains("gm8_edit修改成功", b.Cookie("Message"));
        Assert.Equal("GirlManager.aspx", b.Cookie("reurl"));
        // A changed value shows a new password was written; the stored form is not checked.
        Assert.NotEqual("x", site.Scalar($"select password from Q_GirlManager where gid={gid}"));
        Assert.Equal(hid, site.Scalar($"select hostid from Q_GirlManager where gid={gid}"));
    }

    [Fact]
    public void HostListShowsPointsAndLinksRecords()
    {
        string gid = Manager("gm8_hosts");
        // gm8_girl gets 1234 points and a nickname. gm8_other is a host with no manager link, so
        // it must stay off the list.
        site.Member("gm8_girl", 6, 1234, "小八");
        site.Member("gm8_other", 6, 99);
        site.Exec($"update Q_girl_info set isManager={gid} where girlid='gm8_girl'");
        var b = site.Admin();
        string path = "GirlList.aspx?Mid=" + gid, html = b.Get(path).Body;
        Assert.Contains("<td>gm8_girl</td><td>小八</td><td>1234</td>", html);
        Assert.DoesNotContain("gm8_other", html);
        // lbDuidd opens the exchange query for the host with empty dates and page 1. lbGift opens
        // the gift query with group 0.
        Assert.EndsWith("Exchange_Query.aspx?Acc=gm8_girl&begin=&end=&PageNo=1", b.PostBack(path, target: Browser.Target(html, "<td>gm8_girl</td>", "lbDuidd")).Location);
        Assert.EndsWith("Gift_Query.aspx?group=0&Acc=gm8_girl&begin=&end=&PageNo=1", b.PostBack(path, target: Browser.Target(html, "<td>gm8_girl</td>", "lbGift")).Location);
    }

    [Fact]
    public void ExchangeQueryFiltersTotalsAndExcludes()
    {
        site.Member("gx8_a", 6);
        site.Member("gx8_b", 6);
        // a1 and a3 have ezt 1 and a2 has ezt 0. a3 is excluded by isstop 1. b1 belongs to gx8_b
        // in June.
        site.Exec("insert into Q_girl_AtoRMB (manid,point,RMB,body,paydate,ezt,isstop) values ('gx8_a',100,10,'a1','2001-05-01 10:00:00',1,0),"
            + "('gx8_a',200,20,'a2','2001-05-02 10:00:00',0,0),('gx8_a',300,30,'a3','2001-05-03 10:00:00',1,1),('gx8_b',50,5,'b1','2001-06-01 10:00:00',1,0)");
        var b = site.Admin();
        // The search posts back and redirects to a GET URL carrying the account, empty dates and
        // page 1.
        var page = b.PostBack("Exchange_Query.aspx", new() { ["txtAcc"] = "gx8_a" }, button: "btnso");
        Assert.EndsWith("Exchange_Query.aspx?Acc=gx8_a&begin=&end=&PageNo=1", page.Location);
        // Keeps the part after the last slash so it can be fetched relative to the site.
        string path = page.Location.Substring(page.Location.LastIndexOf('/') + 1), html = b.Get(path).Body;
        Assert.Contains("<td>a3</td>", html);
        Assert.DoesNotContain("gx8_b", html);
        // Only a1 counts (100 points, 10 yuan). a2 has ezt 0, and a3 is excluded although still
        // listed.
        Assert.Contains("已兑换点数:100K币，已兑换金额:10元", html);
        // The range 05-02 to 05-03 drops a1 from 05-01 and keeps a2.
        html = b.Get("Exchange_Query.aspx?Acc=gx8_a&begin=2001-05-02&end=2001-05-03&PageNo=1").Body;
        Assert.DoesNotContain("<td>a1</td>", html);
        Assert.Contains("<td>a2</td>", html);
        // An empty account with a June range lists only gx8_b's row.
        html = b.Get("Exchange_Query.aspx?Acc=&begin=2001-06-01&end=2001-06-01&PageNo=1").Body;
        Assert.Contains("<td>b1</td>", html);
        Assert.DoesNotContain("gx8_a", html);
        b.PostBack(path, target: Browser.Target(b.Get(path).Body, "<td>a3</td>", "lbEdit"));
        Assert.Contains("记入统计", b.Cookie("Message"));
        // Including a3 gives 100+300 = 400 points and 10+30 = 40 yuan.
        Assert.Contains("已兑换点数:400K币，已兑换金额:40元", b.Get(path).Body);
        // b.Last is the page the previous Get returned. Excluding a1 leaves 400-100 = 300.
        b.PostBack(path, target: Browser.Target(b.Last.Body, "<td>a1</td>", "lbEdit"));
        Assert.Contains("排除统计", b.Cookie("Message"));
        Assert.Contains("已兑换点数:300K币", b.Get(path).Body);
    }

    [Fact]
    public void GiftQueryFiltersByTypeTotalsAndExcludes()
    {
        site.Member("gq8_h", 6);
        site.Member("gq8_m");
        // Seeds 10 points of chatType 1, 20 points of chatType 2, and 40 points of chatType 1
        // excluded by isstop 1.
        site.Exec("insert into Q_chat_log (girlid,manid,presentPoint,chatType,operationDate,isstop) values ('gq8_h','gq8_m',10,1,'2002-03-01 10:00:00',0),"
            + "('gq8_h','gq8_m',20,2,'2002-03-02 10:00:00',0),('gq8_h','gq8_m',40,1,'2002-03-03 10:00:00',1)");
        var b = site.Admin();
        // group=1 carries through the search redirect and limits the list to chatType 1 rows,
        // labelled as gifts.
        Assert.EndsWith("Gift_Query.aspx?group=1&Acc=gq8_m&begin=&end=&PageNo=1",
            b.PostBack("Gift_Query.aspx?group=1", new() { ["txtAcc"] = "gq8_m" }, button: "btnso").Location);
        string path = "Gift_Query.aspx?group=1&Acc=gq8_m&begin=&end=&PageNo=1", html = b.Get(path).Body;
        Assert.Contains("<td>礼物</td>", html);
        Assert.DoesNotContain("<td>私聊</td>", html);
        // The total is 10: the 40-point row is listed but excluded, and the 20-point row is
        // chatType 2.
        Assert.Contains("当前页礼物点数统计:10K币", html);
        // group=0 keeps all types. The 03-02 to 03-03 range keeps the 20- and 40-point rows, and
        // only 20 counts.
        Assert.Contains("统计:20K币", b.Get("Gift_Query.aspx?group=0&Acc=gq8_h&begin=2002-03-02&end=2002-03-03&PageNo=1").Body);
        // All rows share one host and member, so a row is found by its chatid cell followed by the
        // host.
        string Row(int pts) => "<td>" + site.Scalar($"select chatid from Q_chat_log where manid='gq8_m' and presentPoint={pts}") + "</td><td>gq8_h</td>";
        b.PostBack(path, target: Browser.Target(html, Row(40), "lbEdit"));
        Assert.Contains("记入统计", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select isstop from Q_chat_log where manid='gq8_m' and presentPoint=40"));
        // Including the 40-point row gives 10+40 = 50.
        Assert.Contains("统计:50K币", b.Get(path).Body);
        b.PostBack(path, target: Browser.Target(b.Last.Body, Row(10), "lbEdit"));
        Assert.Contains("排除统计", b.Cookie("Message"));
        // Excluding the 10-point row leaves 50-10 = 40.
        Assert.Contains("统计:40K币", b.Get(path).Body);
    }
}
