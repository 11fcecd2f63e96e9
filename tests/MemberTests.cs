/*
 * Covers the member admin pages through the shared site. These include the filtered and paged
 * list, stop, edit and delete buttons, member and host edit forms, VIP upgrade, manual recharge, a
 * host's online chart and the host point-exchange list. Members are seeded with site.Member and
 * direct SQL, pages are driven by Browser gets and postbacks, and outcomes are read from cookies,
 * redirect locations, page text and site.Scalar.
 */
using System.Net;
using Xunit;

namespace QCHAT.Tests;

[Collection("site")]
public class MemberTests(Site site)
{
    /// <summary>
    /// UniqueID prefix of the first Repeater1 row. The tests that use it search for one exact
    /// account, so that row is the member under test.
    /// </summary>
    const string Row1 = "Repeater1$ctl01$";

    [Fact]
    public void ListFiltersByGroupSearchesAndPagesWithFilter()
    {
        // 333 is mbg_man's balance, matched by the points search below.
        site.Member("mbg_man", 1, 333);
        site.Member("mbg_host", 6);
        site.Member("mbg_duty", 7);
        var b = site.Admin();
        var hosts = b.Get("Member.aspx?group=6").Body;
        Assert.Contains("mbg_host", hosts);
        // The group 6 list also shows the member seeded with 7, labelled as on-duty host, with a
        // link to its online time.
        Assert.Contains("值班主播", hosts);
        Assert.Contains("MmOnline.aspx?userid=mbg_duty", hosts);
        Assert.DoesNotContain("mbg_man", hosts);
        Assert.Contains("主站", hosts);

        var so = b.PostBack("Member.aspx", new() { ["dpfl"] = "1", ["txtname"] = "mbg_" }, button: "btnso");
        // dpfl 1 searches by account. The redirect carries so=1, the account, tj=1, kb=0 and page
        // 1.
        Assert.Equal("/Member.aspx?so=1&acc=mbg_&tj=1&kb=0&PageNo=1", so.Location);
        Assert.Contains("mbg_man", b.Get(so.Location).Body);
        // mbg_man is not a host, so it gets no online-time link.
        Assert.DoesNotContain("MmOnline.aspx?userid=mbg_man", b.Last.Body);

        // dpfl 2 with = and 333 searches by exact balance, so mbg_host drops out.
        so = b.PostBack("Member.aspx", new() { ["dpfl"] = "2", ["dp1"] = "=", ["txtkb"] = "333" }, button: "btnso");
        var eq = b.Get(so.Location).Body;
        Assert.Contains("mbg_man", eq);
        Assert.DoesNotContain("mbg_host", eq);

        // 21 members fill one page of 20 and a second page of 1.
        for (int i = 0; i < 21; i++) site.Member("mbp_" + i.ToString("00"));
        var p2 = b.Get("Member.aspx?so=1&acc=mbp_&tj=1&kb=0&PageNo=2").Body;
        Assert.Contains("共 21 条记录 第 2/2 页", p2);
        // The page-1 link keeps the search parameters, so paging keeps the filter.
        Assert.Contains("href=\"?so=1&amp;acc=mbp_&amp;tj=1&amp;kb=0&amp;PageNo=1\"", p2);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p2, "<td>mbp_\\d\\d</td><td>mbp_"));
    }

    [Fact]
    public void StopTogglesAndEditGoesToEditPage()
    {
        site.Member("mbs_one");
        var b = site.Admin();
        const string list = "Member.aspx?so=1&acc=mbs_one&tj=1&kb=0&PageNo=1";
        // lbStop on an active member sets isstop to 1 and redirects. Clicking again lifts it.
        Assert.Equal(HttpStatusCode.Found, b.PostBack(list, target: Row1 + "lbStop").Status);
        Assert.Contains("mbs_one封号成功", b.Cookie("Message"));
        Assert.Equal("1", site.Scalar("select isstop from Q_member_info where manid='mbs_one'"));
        Assert.Contains("解封", b.Get(list).Body);
        b.PostBack(list, target: Row1 + "lbStop");
        Assert.Contains("mbs_one解封成功", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select isstop from Q_member_info where manid='mbs_one'"));

        // Edit redirects with the account as userid.
        Assert.Equal("/Member_Edit.aspx?userid=mbs_one", b.PostBack(list, target: Row1 + "lbEdit").Location);
    }

    [Fact]
    public void DeleteIsRefusedForPayingMember()
    {
        site.Member("mbd_free");
        site.Member("mbd_paid");
        // An order with payStatus 0 is a paid order, which blocks deleting mbd_paid.
        site.Exec("insert into Q_Order (orderid,manid,payStatus) values ('mbd_o1','mbd_paid',0)");
        var b = site.Admin();
        b.PostBack("Member.aspx?so=1&acc=mbd_free&tj=1&kb=0&PageNo=1", target: Row1 + "lbDel");
        Assert.Contains("mbd_free删除成功", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select count(*) from Q_member_info where manid='mbd_free'"));
        b.PostBack("Member.aspx?so=1&acc=mbd_paid&tj=1&kb=0&PageNo=1", target: Row1 + "lbDel");
        Assert.Contains("mbd_paid是充值用户,无法删除", b.Cookie("Message"));
        Assert.Equal("1", site.Scalar("select count(*) from Q_member_info where manid='mbd_paid'"));
    }

    [Fact]
    public void EditSavesNicknamePasswordAndSubSiteWithUniqueNickname()
    {
        // Subsite 95 gets a fixed hid so the form can post dphost 95.
        site.Exec("insert into Q_Host_Class (hid,hostTitel) values (95,'会员测试分站')");
        site.Member("mbe_one", nickname: "mbe旧名");
        site.Member("mbe_two", nickname: "mbe占用");
        var b = site.Admin();
        var form = b.Get("Member_Edit.aspx?userid=mbe_one").Body;
        Assert.Contains("value=\"mbe旧名\"", form);
        // A plain member's form lacks host fields such as txtco1.
        Assert.DoesNotContain("txtco1", form);
        // Another member's nickname is refused, and the old nickname stays.
        var used = b.PostBack("Member_Edit.aspx?userid=mbe_one", new() { ["txtName"] = "mbe占用" }, button: "btnEdit");
        Assert.Contains("该昵称已被使用", used.Body);
        Assert.Equal("mbe旧名", site.Scalar("select nickname from Q_member_info where manid='mbe_one'"));

        b.PostBack("Member_Edit.aspx?userid=mbe_one", new() { ["txtName"] = "mbe新名", ["dphost"] = "95" }, button: "btnEdit");
        Assert.Contains("帐号mbe_one修改成功", b.Cookie("Message"));
        // passwd stays x because no password was posted, while nickname and subsite change.
        Assert.Equal("mbe新名|95|x", site.Scalar("select nickname||'|'||hostid||'|'||passwd from Q_member_info where manid='mbe_one'"));
        // Posting txtpwd alone replaces the stored password.
        b.PostBack("Member_Edit.aspx?userid=mbe_one", new() { ["txtpwd"] = "newpass1" }, button: "btnEdit");
        Assert.NotEqual("x", site.Scalar("select passwd from Q_member_info where manid='mbe_one'"));

        Assert.Equal(HttpStatusCode.Found, b.Get("Member_Edit.aspx?userid=mbe_nobody").Status);
        Assert.Contains("帐号读取失败", b.Cookie("Message"));
    }

    [Fact]
    public void EditHostSavesPanelAndRefusesUnknownManager()
    {
        site.Member("mbh_host", 6);
        site.Exec("insert into Q_GirlManager (account) values ('mbh_mgr')");
        string gid = site.Scalar("select gid from Q_GirlManager where account='mbh_mgr'");
        var b = site.Admin();
        const string url = "Member_Edit.aspx?userid=mbh_host";
        // A host's page has no VIP button but does have the host panel fields posted below.
        Assert.DoesNotContain("btnvip", b.Get(url).Body);
        // txtmanager takes the manager's account; the page stores that manager's gid in isManager.
        b.PostBack(url, new() { ["txtnotic"] = "欢迎光临", ["txtbank"] = "工行123", ["txtco1"] = "10", ["txtco2"] = "20", ["txtco3"] = "30",
            ["txtduidot"] = "6000", ["dpshowflv"] = "1", ["txtmanager"] = "mbh_mgr" }, button: "btnEdit");
        Assert.Contains("修改成功", b.Cookie("Message"));
        // The three co boxes are saved joined by & as 10&20&30.
        Assert.Equal("欢迎光临|工行123|10&20&30|6000|" + gid + "|1",
            site.Scalar("select welcome||'|'||girlbank||'|'||codot||'|'||duidot||'|'||isManager||'|'||showFlv from Q_girl_info where girlid='mbh_host'"));

        // An unknown manager rejects the whole save, so the bank field keeps its old value.
        b.PostBack(url, new() { ["txtmanager"] = "mbh_nobody", ["txtbank"] = "改了" }, button: "btnEdit");
        Assert.Contains("你提交的经理人帐号不存在", b.Cookie("Message"));
        Assert.Equal("工行123", site.Scalar("select girlbank from Q_girl_info where girlid='mbh_host'"));
    }

    [Fact]
    public void VipRaisesLevelWithDaysFromSettings()
    {
        site.Member("mbv_one");
        var b = site.Admin();
        b.PostBack("Member_Edit.aspx?userid=mbv_one", new() { ["dplevel"] = "4" }, button: "btnvip");
        Assert.Contains("等级提升成功", b.Cookie("Message"));
        Assert.Equal("4", site.Scalar("select Qlevle from Q_member_info where manid='mbv_one'"));
        // paytype follows the level, and payover lies 90 whole days ahead after rounding.
        Assert.Equal("4|90", site.Scalar("select paytype||'|'||cast(round(julianday(payover)-julianday('now','localtime')) as int) from Q_member_balance where manid='mbv_one'"));
    }

    [Fact]
    public void RechargeCreditsExistingAccountsAndLogsIt()
    {
        site.Member("mbr_a", points: 10);
        site.Member("mbr_b");
        var b = site.Admin();
        // mbr_none does not exist and is skipped. The other two accounts each get 100 points, and
        // cb1 logs them with isstop 0.
        b.PostBack("Recharge.aspx", new() { ["txtaccount"] = "mbr_a,mbr_none,mbr_b", ["txtKB"] = "100", ["txtRMB"] = "5", ["cb1"] = "on" }, button: "btnPay");
        Assert.Contains("充值成功", b.Cookie("Message"));
        Assert.Equal("Recharge.aspx", b.Cookie("reurl"));
        var page = b.Get("Recharge.aspx").Body;
        // The per-account results show on the next load only and are gone on the one after.
        Assert.Contains("充值成功，mbr_a 充值:100KB<br/>充值成功，mbr_b 充值:100KB", page);
        Assert.DoesNotContain("mbr_a 充值", b.Get("Recharge.aspx").Body);
        // mbr_a started with 10 points, so 10+100 = 110.
        Assert.Equal("110", site.Scalar("select remainPoint from Q_member_balance where manid='mbr_a'"));
        Assert.Equal("100", site.Scalar("select remainPoint from Q_member_balance where manid='mbr_b'"));
        Assert.Equal("admin|100|5|0", site.Scalar("select orderby||'|'||point||'|'||paymoney||'|'||isstop from Q_man_buy where manid='mbr_b'"));
        Assert.Equal("0", site.Scalar("select count(*) from Q_man_buy where manid='mbr_none'"));

        // Without cb1 the log row gets isstop 1.
        b.PostBack("Recharge.aspx", new() { ["txtaccount"] = "mbr_a", ["txtKB"] = "1", ["txtRMB"] = "5" }, button: "btnPay");
        Assert.Equal("1", site.Scalar("select isstop from Q_man_buy where manid='mbr_a' and point=1"));
    }

    [Fact]
    public void RechargeRefusesBlankAndUnknownAccounts()
    {
        var b = site.Admin();
        // Only spaces and commas count as no account at all.
        b.PostBack("Recharge.aspx", new() { ["txtaccount"] = " , ", ["txtKB"] = "100", ["txtRMB"] = "0" }, button: "btnPay");
        Assert.Contains("请填写需要充值的帐号", b.Cookie("Message"));
        // Neither entry matches an account, so the page reports accounts not found.
        b.PostBack("Recharge.aspx", new() { ["txtaccount"] = "mbr_nobody,x'y", ["txtKB"] = "100", ["txtRMB"] = "0" }, button: "btnPay");
        Assert.Contains("您填写的帐号不存在", b.Cookie("Message"));
    }

    [Fact]
    public void OnlineShowsMinutesOfLastSevenDays()
    {
        site.Member("mbo_host", 6);
        // Today's rows, 3000+4200 = 7200 seconds, make 120 minutes. 5400 seconds two days ago make
        // 90. The nine-day-old row falls outside the seven days shown.
        site.Exec("insert into Q_girl_time (girlid,onlinetime,operationDate) values ('mbo_host',3000,datetime('now','localtime')),('mbo_host',4200,datetime('now','localtime')),"
            + "('mbo_host',5400,datetime('now','localtime','-2 days')),('mbo_host',9999,datetime('now','localtime','-9 days'))");
        var b = site.Admin();
        var page = b.Get("MmOnline.aspx?userid=mbo_host").Body;
        Assert.Contains(">mbo_host</span>", page);
        // Bar width in pixels equals minutes: 120px today and 90px two days ago.
        Assert.Contains(DateTime.Now.ToString("MM-dd") + "</td><td valign=middle align=left><div style=\"width: 120px;", page);
        Assert.Contains(DateTime.Now.AddDays(-2).ToString("MM-dd") + "</td><td valign=middle align=left><div style=\"width: 90px;", page);
        // The other five of the seven days have no time and draw 0px bars.
        Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(page, "width: 0px;").Count);
        // The userid is HTML-encoded in the page, so 1<2 shows as 1&lt;2.
        Assert.Contains(">1&lt;2</span>", b.Get("MmOnline.aspx?userid=1%3C2").Body);
    }

    [Fact]
    public void ExchangeFilesAllButEightPoints()
    {
        site.Member("mbk_host", 6, 900008);
        site.Member("mbk_poor", 6, 9000);
        var b = site.Admin();
        var list = b.Get("System_girlKB.aspx").Body;
        // The row shows the balance 900008 and its half, 450004. The 9000-point host is not
        // listed.
        Assert.Contains("<td>mbk_host</td><td>900008</td><td>5000</td><td>450004</td>", list);
        Assert.DoesNotContain("mbk_poor", list);
        string row = System.Text.RegularExpressions.Regex.Match(list, "<td>mbk_host</td>[\\s\\S]*?(Repeater1\\$ctl\\d+\\$lbdd)").Groups[1].Value;
        // This trigger fails every insert into Q_girl_AtoRMB, so the next request cannot file its
        // record.
        site.Exec("create trigger mbk_fail before insert on Q_girl_AtoRMB begin select raise(fail,'mbk'); end");
        b.PostBack("System_girlKB.aspx", target: row);
        site.Exec("drop trigger mbk_fail");
        Assert.Contains("兑点申请失败", b.Cookie("Message"));
        // The balance is unchanged after the failed insert, so the deduction did not go through
        // without the record.
        Assert.Equal("900008", site.Scalar("select remainPoint from Q_member_balance where manid='mbk_host'"));
        b.PostBack("System_girlKB.aspx", target: row);
        Assert.Contains("兑点申请成功", b.Cookie("Message"));
        // 900008-900000 leaves 8. The record files 900000 points at half, 450000.
        Assert.Equal("8", site.Scalar("select remainPoint from Q_member_balance where manid='mbk_host'"));
        Assert.Equal("900000|450000|0|0", site.Scalar("select point||'|'||RMB||'|'||ezt||'|'||isstop from Q_girl_AtoRMB where manid='mbk_host'"));
    }
}
