/*
 * Tests the affiliate admin pages: affiliate list and edit, sub-affiliates, daily statistics,
 * settlement and promotion managers. The helpers write rows straight into the database. Union
 * creates an affiliate under host 1 with fixed cps 0.3, Balance 12.5 and Brokerage 3.5 and returns
 * its uid as a string; Manager adds a manager whose password is 'x'; Done asserts a 302 plus a
 * Message cookie substring. Account names start with un7 to keep rows distinct in the shared
 * database.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace QCHAT.Tests;

[Collection("site")]
public class UnionTests(Site site)
{
    /// <summary>新联盟帐号，返回uid</summary>
    string Union(string account, string manager, int isuid = 0, string regtime = "datetime('now','localtime')")
    {
        // isuid is the parent affiliate's uid, with 0 meaning none. regtime is spliced into the
        // SQL unquoted, so callers pass an SQLite expression such as
        // datetime('now','localtime','-2 days') rather than a literal date.
        site.Exec($"insert into Q_Union (account,isuid,isManager,hostid,cps,Balance,Brokerage,regtime,bank,bankcard,bankname,qq) values ('{account}',{isuid},'{manager}',1,0.3,12.5,3.5,{regtime},'工行','6222','张三','10001')");
        return site.Scalar($"select uid from Q_Union where account='{account}'");
    }

    void Manager(string account) => site.Exec($"insert into Q_Manager (account,password,hostid) values ('{account}','x',1)");

    /// <summary>
    /// Ends most actions: the page must answer with a redirect and leave a cookie message
    /// containing the given text.
    /// </summary>
    static void Done(Browser b, Page p, string message)
    {
        Assert.Equal(HttpStatusCode.Found, p.Status);
        Assert.Contains(message, b.Cookie("Message"));
    }

    [Fact]
    public void DeputyListsFiltersSearchesAndLinks()
    {
        Manager("un7dm");
        string uid = Union("un7da", "un7dm");
        Union("un7db", "un7dm", int.Parse(uid));
        site.Member("un7dm1", uid: int.Parse(uid));
        // Adds two settlement rows, one settled (10 + 2, bzt 1) and one unsettled (5 + 1, bzt 0).
        site.Exec($"insert into Q_Union_Billing (uid,account,bpmoney,bdmoney,bzt) values ({uid},'un7da',10,2,1),({uid},'un7da',5,1,0)");
        var b = site.Admin();

        var list = b.Get("Deputy.aspx?so=un7da").Body;
        // The 12 and 6 match the settled row's 10+2 and the unsettled row's 5+1, and the summary
        // line below repeats the settled 12.
        Assert.Matches($"<td>{uid}</td><td>un7da</td><td>主站</td><td>1</td><td>12.5</td><td>3.5</td>\\s*<td>12</td><td>6</td><td>0.3</td>", list);
        Assert.Contains(">1</a>", list);
        Assert.Contains("当前页总计注册帐号:1个，已结算总金额:12元", list);

        // Picking a manager in the dplist dropdown redirects to the list filtered by Mid; the
        // filtered list then has un7da and un7db, which gives 2 records.
        Assert.EndsWith("Deputy.aspx?Mid=un7dm", b.PostBack("Deputy.aspx", new() { ["dplist"] = "un7dm" }, target: "dplist").Location);
        list = b.Get("Deputy.aspx?Mid=un7dm").Body;
        Assert.Contains("共 2 条记录", list);
        // Choosing the all-affiliates entry removes the filter and redirects to the bare page.
        Assert.EndsWith("/Deputy.aspx", b.PostBack("Deputy.aspx?Mid=un7dm", new() { ["dplist"] = "所有联盟帐号" }, target: "dplist").Location);
        Assert.EndsWith("Deputy.aspx?so=un7db", b.PostBack("Deputy.aspx", new() { ["txtaccount"] = "un7db" }, button: "btnso").Location);

        // With so=un7da the search leaves a single row, so Repeater1$ctl00, the first item, is
        // un7da's row with its statistics, edit and sub-affiliate links.
        Assert.EndsWith("Union_Statistics.aspx?theID=" + uid, b.PostBack("Deputy.aspx?so=un7da", target: "Repeater1$ctl00$lbtj").Location);
        Assert.EndsWith("Deputy_Edit.aspx?Uid=" + uid, b.PostBack("Deputy.aspx?so=un7da", target: "Repeater1$ctl00$lbedit").Location);
        Assert.EndsWith("DeputyXiaXian.aspx?Uid=" + uid, b.PostBack("Deputy.aspx?so=un7da", target: "Repeater1$ctl00$lbxx").Location);
    }

    [Fact]
    public void DeputyEditSavesAndRefuses()
    {
        string uid = Union("un7ea", "un7em");
        string page = "Deputy_Edit.aspx?Uid=" + uid, before = site.Scalar($"select password from Q_Union where uid={uid}");
        var b = site.Admin();
        Assert.Contains("un7ea", b.Get(page).Body);

        // A cps of 0.7 exceeds the 0.6 limit, so the page re-renders with the error, and isstop
        // and cps stay at 0 and 0.3.
        var p = b.PostBack(page, new() { ["txtcps"] = "0.7", ["dplist"] = "1" }, button: "btnYes");
        Assert.Contains("分成比例须为不大于0.6的数字", p.Body);
        Assert.Equal("0|0.3", site.Scalar($"select isstop||'|'||cps from Q_Union where uid={uid}"));

        Done(b, b.PostBack(page, new() { ["txtcps"] = "0.5", ["dplist"] = "1", ["txtjlr"] = "un7em2" }, button: "btnYes"), "联盟帐号un7ea修改成功");
        Assert.Equal("1|0.5|un7em2", site.Scalar($"select isstop||'|'||cps||'|'||isManager from Q_Union where uid={uid}"));
        Done(b, b.PostBack(page, new() { ["txtpwd"] = "newpass7" }, button: "btnedit"), "改密成功");
        Assert.NotEqual(before, site.Scalar($"select password from Q_Union where uid={uid}"));
        Done(b, b.PostBack(page, new() { ["txtbank"] = "建行", ["txtbankcard"] = "6227", ["txtbankname"] = "李四" }, button: "btneditbank"), "银行信息修改成功");
        Assert.Equal("建行|6227|李四", site.Scalar($"select bank||'|'||bankcard||'|'||bankname from Q_Union where uid={uid}"));

        // While a member references this uid the delete is refused; once that member is removed,
        // the delete succeeds and reading the edit page afterwards redirects with a read-failure
        // message.
        site.Member("un7em1", uid: int.Parse(uid));
        Done(b, b.PostBack(page, button: "btnDel"), "已产生注册会员的联盟ID不允许删除");
        Assert.Equal("1", site.Scalar($"select count(*) from Q_Union where uid={uid}"));
        site.Exec("delete from Q_member_info where manid='un7em1'");
        Done(b, b.PostBack(page, button: "btnDel"), "联盟帐号un7ea删除成功");
        Assert.Equal("0", site.Scalar($"select count(*) from Q_Union where uid={uid}"));
        Done(b, b.Get(page), "联盟帐号数据读取失败");
    }

    [Fact]
    public void XiaXianListsSubAffiliatesOrGoesBack()
    {
        string uid = Union("un7xa", "un7xm"), sub = Union("un7xb", "un7xm", int.Parse(uid));
        // The sub-affiliate gets one uncleared row of 40 and one cleared row of 25, which the
        // parent's page shows in separate columns, each marked ×5%.
        site.Exec($"insert into Q_Union_Billing (uid,account,bpmoney,bzt,isClear) values ({sub},'un7xb',40,1,0),({sub},'un7xb',25,1,1)");
        var b = site.Admin();
        var body = b.Get("DeputyXiaXian.aspx?Uid=" + uid).Body;
        Assert.Contains($"<td>{sub}</td><td>un7xb</td><td>40<font color=red>×5%</font></td><td>25<font color=red>×5%</font></td>", body);
        // The sub-affiliate has no affiliates below it, so its page redirects instead of listing
        // anything.
        Done(b, b.Get("DeputyXiaXian.aspx?Uid=" + sub), "此联盟帐号无关联下线资料");
    }

    [Fact]
    public void StatisticsByDayAndPaidOrders()
    {
        // Registered two days ago, so the daily list has three dates, from registration to today,
        // newest first.
        string uid = Union("un7sa", "un7sm", regtime: "datetime('now','localtime','-2 days')");
        site.Member("un7sm1", uid: int.Parse(uid));
        // Today has 50 and 30 and yesterday has 20, all with payStatus 0; the 99 order with
        // payStatus -1 is not counted, so the total is 50+30+20 = 100.
        site.Exec("insert into Q_Order (orderid,manid,orderamount,ordertime,payStatus) values " +
                  "('un7o1','un7sm1',50,datetime('now','localtime'),0),('un7o2','un7sm1',30,datetime('now','localtime'),0)," +
                  "('un7o3','un7sm1',20,datetime('now','localtime','-1 day'),0),('un7o4','un7sm1',99,datetime('now','localtime'),-1)");
        var b = site.Admin();
        string page = "Union_Statistics.aspx?theID=" + uid, today = DateTime.Now.ToString("yyyy-MM-dd"), yday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        var body = b.Get(page).Body;
        Assert.Equal(3, Regex.Matches(body, "年\\d\\d月\\d\\d日").Count);
        Assert.Contains(DateTime.Now.ToString("yyyy年MM月dd日"), body[..body.IndexOf(DateTime.Now.AddDays(-2).ToString("yyyy年MM月dd日"))]);
        Assert.Contains("当前页总计注册帐号:1个，充值金额:100元", body);

        // The date search redirects with begin and end in the query string; limiting the range to
        // yesterday leaves only the 20 order.
        var p = b.PostBack(page, new() { ["txtBeginDate"] = yday, ["txtEndDate"] = yday }, button: "btnso");
        Assert.EndsWith($"{page}&begin={yday}&end={yday}", p.Location);
        Assert.Contains("充值金额:20元", b.Get($"{page}&begin={yday}&end={yday}").Body);

        // Repeater1$ctl00 is the first day listed, which is today, so its payment link carries
        // today's date, the uid and the account.
        p = b.PostBack(page, target: "Repeater1$ctl00$lbpay");
        Assert.EndsWith($"Union_pay.aspx?did={today}&Aid={uid}&Acc=un7sa", p.Location);
        body = b.Get($"Union_pay.aspx?did={today}&Aid={uid}&Acc=un7sa").Body;
        Assert.Contains("<td>un7sm1</td><td>50</td>", body);
        Assert.DoesNotContain("<td>99</td>", body);
        // 80 = 50+30 from today's paid orders; the 99 order is absent.
        Assert.Contains("当前页总计充值金额:80元", body);
        // The Acc value is echoed HTML-encoded, so 1<2 appears as 1&lt;2.
        Assert.Contains(">1&lt;2</span>", b.Get($"Union_pay.aspx?did={today}&Aid={uid}&Acc=1%3C2").Body);

        // Requests a range from 150 to 60 days ago, which is 91 days, but the page renders 51
        // dates, starting at the end date and stopping at 110 days ago.
        string old = Union("un7sl", "un7sm", regtime: "datetime('now','localtime','-200 days')");
        var days = Regex.Matches(b.Get($"Union_Statistics.aspx?theID={old}&begin={DateTime.Now.AddDays(-150):yyyy-MM-dd}&end={DateTime.Now.AddDays(-60):yyyy-MM-dd}").Body, "\\d{4}年\\d\\d月\\d\\d日");
        Assert.Equal(51, days.Count);
        Assert.Equal(DateTime.Now.AddDays(-60).ToString("yyyy年MM月dd日"), days[0].Value);
        Assert.Equal(DateTime.Now.AddDays(-110).ToString("yyyy年MM月dd日"), days[50].Value);
    }

    [Fact]
    public void BillingEditSettlesOrGoesBack()
    {
        string uid = Union("un7ba", "un7bm");
        // One unsettled row of 30 and 3; the page shows the affiliate's bank, its cps of 0.3 as
        // 30%, and a sub-affiliate rate of 5%.
        site.Exec($"insert into Q_Union_Billing (uid,account,bpmoney,bdmoney,bzt) values ({uid},'un7ba',30,3,0)");
        string bid = site.Scalar("select max(bid) from Q_Union_Billing");
        var b = site.Admin();
        var body = b.Get("Billing_Edit.aspx?bid=" + bid).Body;
        Assert.Contains("工行", body);
        Assert.Contains("分成 30%", body);
        Assert.Contains("下线提成 5%", body);

        Done(b, b.PostBack("Billing_Edit.aspx?bid=" + bid, new() { ["dplist"] = "1", ["txtabout"] = "已打款" }, button: "btnYes"), "联盟结算操作成功");
        // Settling sets bzt to 1, stores the note and fills btimeover; in SQLite, "is not null"
        // yields 1.
        Assert.Equal("1|已打款|1", site.Scalar($"select bzt||'|'||babout||'|'||(btimeover is not null) from Q_Union_Billing where bid={bid}"));
        // A bid with no row and a request with no bid both redirect with the read-failure message.
        Done(b, b.Get("Billing_Edit.aspx?bid=99999"), "联盟结算数据读取失败");
        Done(b, b.Get("Billing_Edit.aspx"), "联盟结算数据读取失败");
    }

    [Fact]
    public void ManagerListActions()
    {
        Manager("un7ma");
        Manager("un7mb");
        Union("un7mu", "un7mb");
        var b = site.Admin();
        // Reloads Manager.aspx on every call so that each target comes from the current rows; it
        // finds the row by its exact account cell and returns the redirect Location.
        string Go(string acc, string lb) => b.PostBack("Manager.aspx", target: Browser.Target(b.Get("Manager.aspx").Body, "<td>" + acc + "</td>", lb), get: false).Location;

        // lbstop toggles the flag: the first click sets isstop to 1 and the second sets it back to
        // 0.
        Go("un7ma", "lbstop");
        Assert.Contains("un7ma限制登陆成功", b.Cookie("Message"));
        Assert.Equal("1", site.Scalar("select isstop from Q_Manager where account='un7ma'"));
        Go("un7ma", "lbstop");
        Assert.Contains("un7ma取消限制登陆成功", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select isstop from Q_Manager where account='un7ma'"));

        // un7mb owns the affiliate un7mu, so its delete is refused, while un7ma has none and is
        // deleted.
        Go("un7mb", "lbdel");
        Assert.Contains("un7mb的已经拥有下属联盟,无法删除", b.Cookie("Message"));
        Assert.Equal("1", site.Scalar("select count(*) from Q_Manager where account='un7mb'"));
        Go("un7ma", "lbdel");
        Assert.Contains("un7ma删除成功", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar("select count(*) from Q_Manager where account='un7ma'"));

        Assert.EndsWith("Manager_Edit.aspx?Mid=un7mb", Go("un7mb", "lbedit"));
        Assert.EndsWith("Manager_Billing.aspx?Mid=un7mb", Go("un7mb", "lbpay"));
        Assert.EndsWith("Deputy.aspx?Mid=un7mb", Go("un7mb", "lbunion"));
    }

    [Fact]
    public void ManagerAddValidatesThenAdds()
    {
        var b = site.Admin();
        // The baseline form is valid. Each case copies it with new(ok) and overrides one field, so
        // exactly one rule fails per postback.
        var ok = new Dictionary<string, string> { ["txtAccount"] = "un7add", ["txtpwd"] = "abc123", ["txtrepwd"] = "abc123", ["dphost"] = "1" };
        foreach (var (field, value, message) in new[] {
            ("txtAccount", "", "请填写帐号"), ("txtAccount", "un", "帐号长度须为3-12个字符"), ("txtAccount", "un7 add", "帐号只能由字母、数字或下划线组成"),
            ("txtpwd", "abc", "密码长度须为6-16个字符"), ("txtrepwd", "abc124", "两次输入的密码不一致"), ("txtrepwd", "", "请再次输入密码") })
        {
            var p = b.PostBack("Manager_Add.aspx", new(ok) { [field] = value }, button: "btnAdd");
            Assert.Matches(">" + message + "</span>", p.Body);
        }
        // The pattern 'un7%add' would match both un7add and "un7 add", so neither refused attempt
        // created a row.
        Assert.Equal("0", site.Scalar("select count(*) from Q_Manager where account like 'un7%add'"));

        Done(b, b.PostBack("Manager_Add.aspx", ok, button: "btnAdd"), "推广经理un7add添加成功");
        Assert.Equal("0|1", site.Scalar("select isstop||'|'||hostid from Q_Manager where account='un7add'"));
        // Posting the same valid form again is refused because the account now exists.
        Assert.Contains(">此帐号已存在</span>", b.PostBack("Manager_Add.aspx", ok, button: "btnAdd").Body);
    }

    [Fact]
    public void ManagerEditSetsPasswordAndSubSite()
    {
        Manager("un7ed");
        // Adds host 7 only when no row with hid 7 exists, so running the test again does not fail
        // on the insert.
        site.Exec("insert into Q_Host_Class (hid,hostTitel) select 7,'联盟测试站' where not exists (select 1 from Q_Host_Class where hid=7)");
        var b = site.Admin();
        Assert.Contains("un7ed", b.Get("Manager_Edit.aspx?Mid=un7ed").Body);
        Done(b, b.PostBack("Manager_Edit.aspx?Mid=un7ed", new() { ["txtpwd"] = "newpw7", ["txtrepwd"] = "newpw7", ["dphost"] = "7" }, button: "btnEdit"), "推广经理un7ed修改成功");
        Assert.Equal("7", site.Scalar("select hostid from Q_Manager where account='un7ed'"));
        // The password starts as 'x' from Manager, so any other stored value shows the edit wrote
        // it.
        Assert.NotEqual("x", site.Scalar("select password from Q_Manager where account='un7ed'"));
    }

    [Fact]
    public void ManagerBillingPagesKeepTheManager()
    {
        string uid = Union("un7pa", "un7pm");
        // Inserts 21 settlement rows with bpmoney 1 to 21 and bdmoney 1; odd i gives bzt 1
        // (settled) and even i gives bzt 0.
        for (int i = 1; i <= 21; i++)
            site.Exec($"insert into Q_Union_Billing (uid,account,bpmoney,bdmoney,bzt) values ({uid},'un7pa',{i},1,{i % 2})");
        var b = site.Admin();
        var body = b.Get("Manager_Billing.aspx?Mid=un7pm").Body;
        Assert.Contains("共 21 条记录", body);
        Assert.Matches("<a href=\"Billing_Edit.aspx\\?bid=\\d+\">", body);
        Assert.Contains("当前页已结算总金额:", body);
        // The pager link keeps the Mid filter, with the ampersand HTML-encoded as &amp;.
        Assert.Contains("href=\"?Mid=un7pm&amp;PageNo=2\"", body);
        var p = b.Get("Manager_Billing.aspx?Mid=un7pm&PageNo=2");
        Assert.Equal(HttpStatusCode.OK, p.Status);
        Assert.Contains("第 2/2 页", p.Body);
        // Page 2 of 2 holds the row left over from page 1; 2 matches row i=1, which is settled,
        // with bpmoney 1 + bdmoney 1.
        Assert.Contains("当前页已结算总金额:2元", p.Body);
    }
}
