/*
 * Integration tests for the admin order pages and the payment callback, run against the shared
 * Site fixture. Each test seeds member and order rows directly into the SQLite database through
 * Site.Member and the Order helper. It then drives the admin pages with a logged-in Browser,
 * usually a PostBack followed by a Get of the returned Location. Finally it asserts on listed
 * rows, page totals and database state. All tests in the "site" collection share one database, so
 * each uses its own ord6x account and ORD6- order ids, and the channel test puts back the rates it
 * changes.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace QCHAT.Tests;

[Collection("site")]
public class OrderTests(Site site)
{
    /// <summary>
    /// Inserts one Q_Order row by string interpolation: status defaults to 0, channel cid to 1,
    /// girl goes into the isvip column and deal into dealamount. Values go into the SQL unescaped,
    /// so they must not contain quotes.
    /// </summary>
    void Order(string id, string manid, int amount, string time, int status = 0, int cid = 1, string girl = "", int deal = 0) =>
        site.Exec($"insert into Q_Order (orderid,manid,cid,orderamount,dealamount,ordertime,payStatus,payip,isvip) values ('{id}','{manid}',{cid},{amount},{deal},'{time}',{status},'1.2.3.4','{girl}')");

    /// <summary>
    /// Counts table cells that begin with an ORD6 order id, which is one per listed order seeded by
    /// these tests and ignores other orders in the shared database.
    /// </summary>
    static int Rows(string body) => Regex.Matches(body, "<td>ORD6").Count;

    [Fact]
    public void ChannelShowsAndSavesRates()
    {
        // Reads the current rates as cpoint|cps pairs ordered by cid, so the first pair is cid 1
        // (bank) and the second the mobile channel, in the same order as the four text boxes
        // compared below.
        string before = site.Scalar("select group_concat(cpoint||'|'||cps,'|') from (select * from Q_Order_class order by cid)");
        var b = site.Admin();
        var form = Browser.Fields(b.Get("Channel.aspx").Body);
        Assert.Equal(before, string.Join("|", form["txtbankpoint"], form["txtbankcps"], form["txtmobilpoint"], form["txtmobilcps"]));
        var page = b.PostBack("Channel.aspx", new() { ["txtbankpoint"] = "12", ["txtbankcps"] = "0.85", ["txtmobilpoint"] = "9", ["txtmobilcps"] = "0.7" }, button: "btnEdit");
        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.Contains("修改成功", b.Cookie("Message"));
        Assert.Equal("12|0.85|9|0.7", site.Scalar("select group_concat(cpoint||'|'||cps,'|') from (select * from Q_Order_class order by cid)"));
        var v = before.Split('|');
        // Puts the original rates back because later tests in the collection read the same table;
        // cid 1 gets the first pair and every other cid gets the second pair.
        site.Exec($"update Q_Order_class set cpoint=case cid when 1 then {v[0]} else {v[2]} end, cps=case cid when 1 then {v[1]} else {v[3]} end");
    }

    [Fact]
    public void SearchByOrderIdShowsOneOrderWithoutPager()
    {
        site.Member("ord6a");
        Order("ORD6-A1", "ord6a", 30, "2010-02-01 10:00:00");
        var b = site.Admin();
        var page = b.PostBack("Search.aspx", new() { ["txtorder"] = "ORD6-A1" }, button: "btnyes");
        // A search by order id redirects to OrderSo with so=1 and only the order id in the query.
        Assert.EndsWith("OrderSo.aspx?so=1&orderid=ORD6-A1&PageNo=1", page.Location);
        var body = b.Get(page.Location).Body;
        Assert.Equal(1, Rows(body));
        Assert.Contains("ord6a", body);
        // The pager's first-page link text must be absent when one order matches.
        Assert.DoesNotContain("首页", body);
    }

    [Fact]
    public void SearchByAccountAndDatesPagesAndKeepsTheSearch()
    {
        site.Member("ord6b");
        // 21 orders of 10 fall in March, plus a failed order of 100 on the 22nd and an April order
        // outside the range, giving 22 matching records.
        for (int d = 1; d <= 21; d++) Order($"ORD6-B{d}", "ord6b", 10, $"2010-03-{d:00} 12:00:00");
        Order("ORD6-B22", "ord6b", 100, "2010-03-22 12:00:00", status: -1);
        Order("ORD6-B23", "ord6b", 10, "2010-04-02 12:00:00");
        var b = site.Admin();
        var page = b.PostBack("Search.aspx", new() { ["txtAcc"] = "ord6b", ["txtBeginDate"] = "2010-03-01", ["txtEndDate"] = "2010-03-31" }, button: "btnyes");
        Assert.Contains("OrderSo.aspx?so=2&Acc=ord6b&begin=2010-03-01&end=2010-03-31&Channel=0&girl=&RmbWhere=0&Rmb=0&PageNo=1", page.Location);
        var body = b.Get(page.Location).Body;
        // Page one holds 20 rows, newest first: the failed B22 plus B21 down to B3. Its total is
        // 190 (19 × 10), so the failed order's 100 is listed but not summed.
        Assert.Equal(20, Rows(body));
        Assert.Contains("当前页总计充值金额:190元", body);
        Assert.Contains("共 22 条记录", body);
        // The pager href is HTML-encoded (&amp;), so it is decoded before reuse, and it must still
        // carry the date range so page two keeps the search.
        var next = WebUtility.HtmlDecode(Regex.Match(body, "href=\"([^\"]*PageNo=2)\"").Groups[1].Value);
        Assert.Contains("begin=2010-03-01&end=2010-03-31&", next);
        body = b.Get("OrderSo.aspx" + next).Body;
        // Page two holds the remaining B2 and B1, giving a total of 20, and the April order never
        // appears.
        Assert.Equal(2, Rows(body));
        Assert.Contains("当前页总计充值金额:20元", body);
        Assert.DoesNotContain("ORD6-B23", body);
    }

    [Fact]
    public void SearchByChannelHostAndAmount()
    {
        site.Member("ord6c");
        Order("ORD6-C1", "ord6c", 50, "2010-05-01 12:00:00", cid: 2, girl: "ord6girl");
        Order("ORD6-C2", "ord6c", 5, "2010-05-02 12:00:00", cid: 2, girl: "ord6girl");
        Order("ORD6-C3", "ord6c", 50, "2010-05-03 12:00:00", cid: 1, girl: "ord6girl");
        var b = site.Admin();
        // Channel 2, host name ord6girl and the amount condition against 10 leave only C1: C2 (5)
        // fails the amount condition and C3 is on channel 1.
        var page = b.PostBack("Search.aspx", new() { ["dpfl"] = "2", ["txtgirl"] = "ord6girl", ["dpwhere"] = "1", ["txtrmb"] = "10" }, button: "btnyes");
        var body = b.Get(page.Location).Body;
        Assert.Equal(1, Rows(body));
        Assert.Contains("ORD6-C1", body);
        Assert.Contains("当前页总计充值金额:50元", body);
        // PostBack re-reads a fresh form, and the empty txtrmb drops the amount filter, so all
        // three of the account's orders match.
        page = b.PostBack("Search.aspx", new() { ["txtAcc"] = "ord6c", ["txtrmb"] = "" }, button: "btnyes");
        Assert.Equal(3, Rows(b.Get(page.Location).Body));
    }

    [Fact]
    public void ChattedButNeverPaidMembers()
    {
        site.Member("ord6d");
        site.Member("ord6e");
        // Both members have chat log rows, but only ord6e gets an order, so only ord6d should be
        // listed by the Button1 search.
        site.Exec("insert into Q_chat_log (girlid,manid) values ('g','ord6d'),('g','ord6e')");
        Order("ORD6-E1", "ord6e", 10, "2010-06-01 12:00:00");
        var body = site.Admin().PostBack("Search.aspx", button: "Button1").Body;
        Assert.Contains("Member_Edit.aspx?userid=ord6d", body);
        Assert.DoesNotContain("ord6e", body);
    }

    [Fact]
    public void OrderListsPaidOrdersByAccountAndDates()
    {
        site.Member("ord6f");
        Order("ORD6-F1", "ord6f", 10, "2010-07-01 12:00:00", deal: 9);
        Order("ORD6-F2", "ord6f", 20, "2010-07-02 12:00:00", deal: 18);
        Order("ORD6-F3", "ord6f", 30, "2010-07-03 12:00:00", status: -1);
        Order("ORD6-F4", "ord6f", 40, "2010-08-01 12:00:00", deal: 36);
        var b = site.Admin();
        // Order.aspx redirects to itself with the account and dates in the query.
        var page = b.PostBack("Order.aspx", new() { ["txtAcc"] = "ord6f", ["txtBeginDate"] = "2010-07-01", ["txtEndDate"] = "2010-07-31" }, button: "btnso");
        Assert.EndsWith("Order.aspx?Acc=ord6f&begin=2010-07-01&end=2010-07-31&PageNo=1", page.Location);
        var body = b.Get(page.Location).Body;
        Assert.Equal(2, Rows(body));
        // In July only F1 and F2 are listed. F3 is failed and F4 is in August. The total 27 is
        // their dealamount 9 + 18, not the order amounts.
        Assert.Contains("当前页总计充值金额:27元", body);
        body = b.Get("Order.aspx?Acc=ord6f&begin=&end=&PageNo=1").Body;
        // With blank dates F4 joins, giving 9 + 18 + 36 = 63, while the failed F3 stays out.
        Assert.Equal(3, Rows(body));
        Assert.Contains("当前页总计充值金额:63元", body);
    }

    [Fact]
    public void Order3ListsFailedOrders()
    {
        site.Member("ord6g");
        // The far-future time makes G1 sort first among failed orders, so it lands on page one
        // whatever failed orders other tests left.
        Order("ORD6-G1", "ord6g", 70, "2031-01-01 12:00:00", status: -1);
        Order("ORD6-G2", "ord6g", 80, "2031-01-01 12:00:00");
        // The expected total repeats the page's first 20 failed orders with the same joins and
        // ordering, so it stays right in a shared database.
        string sum = site.Scalar("select sum(orderamount) from (select A.orderamount from Q_Order A join Q_member_info C on A.manid=C.manid join Q_Order_class B on A.cid=B.cid join Q_Host_Class D on C.hostid=D.hid where A.payStatus=-1 order by A.ordertime desc limit 20)");
        var body = site.Admin().Get("Order_3.aspx").Body;
        Assert.Contains("ORD6-G1", body);
        Assert.DoesNotContain("ORD6-G2", body);
        Assert.Contains("当前页总计充值金额:" + sum + "元", body);
    }

    [Fact]
    public void CallBackSettlesOnceWithRightSign()
    {
        // Sets the MD5 key that callback signatures are checked against.
        site.Exec("update Q_System_info set onezfMD5='k6key'");
        site.Member("ord6h", points: 100);
        Order("ORD6-H1", "ord6h", 50, "2010-09-01 12:00:00", status: 1);
        int cpoint = int.Parse(site.Scalar("select cpoint from Q_Order_class where cid=1"));
        // The sign is the lowercase hex MD5 of the unsigned query string with the key appended,
        // built the same way for wrong and right keys.
        string Url(string op, string key, string id = "ORD6-H1") => $"api/CallBack.aspx?orderid={id}&opstate={op}&ovalue=50&sign=" + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes($"orderid={id}&opstate={op}&ovalue=50{key}"))).ToLower();
        // Packs payStatus|dealamount|remainPoint into one string for comparison.
        string State() => site.Scalar("select payStatus||'|'||dealamount from Q_Order where orderid='ORD6-H1'") + "|" + site.Scalar("select remainPoint from Q_member_balance where manid='ord6h'");
        string log = Path.Combine(site.DataDir, "site/App_Data/log.txt");
        // Counts log entries carrying the callback's marker text; a missing log file counts as
        // zero.
        int Logged() => File.Exists(log) ? Regex.Matches(File.ReadAllText(log), "第一支付下行接口").Count : 0;
        int logged = Logged();
        var b = new Browser(site.Url);
        // A wrong key and a failed opstate both answer opstate=0 but leave the order pending
        // (status 1, deal 0, 100 points).
        Assert.Equal("opstate=0", b.Get(Url("0", "wrong")).Body);
        Assert.Equal("opstate=0", b.Get(Url("-1", "k6key")).Body);
        Assert.Equal("1|0|100", State());
        Assert.Equal("opstate=0", b.Get(Url("0", "k6key")).Body);
        // A correctly signed success settles the order and credits 50 × cpoint points; with cpoint
        // 10 the balance goes from 100 to 600.
        Assert.Equal("0|50|" + (100 + 50 * cpoint), State());
        // Repeating the same signed callback must not credit again.
        b.Get(Url("0", "k6key"));
        Assert.Equal("0|50|" + (100 + 50 * cpoint), State());
        // A request without ovalue or sign gets an empty body.
        Assert.Equal("", b.Get("api/CallBack.aspx?orderid=ORD6-H1&opstate=0").Body);
        // Across all of these requests exactly one new log entry is written.
        Assert.Equal(logged + 1, Logged());

        Order("ORD6-H2", "ord6h", 50, "2010-09-02 12:00:00", status: 1);
        using var http = new HttpClient { BaseAddress = new Uri(site.Url) };
        // Eight simultaneous signed callbacks for the second order must credit it only once. The
        // final balance is therefore 100 plus 50 × cpoint for each of the two orders.
        Task.WaitAll(Enumerable.Range(0, 8).Select(i => http.GetStringAsync(Url("0", "k6key", "ORD6-H2"))).ToArray());
        Assert.Equal((100 + 100 * cpoint).ToString(), site.Scalar("select remainPoint from Q_member_balance where manid='ord6h'"));
    }

    [Fact]
    public void HostListPayLinkShowsDailyIncome()
    {
        // Creates a sub-site, an admin of type 1 on it, and a member moved onto it, so HostList
        // shows a row for that admin.
        site.Exec("insert into Q_Host_Class (hostTitel,hostip) values ('分站六','10.0.0.6')");
        string hid = site.Scalar("select hid from Q_Host_Class where hostTitel='分站六'");
        site.Exec($"insert into Q_Admin_info (account,hostid,type) values ('h6admin',{hid},1)");
        site.Member("ord6i");
        site.Exec($"update Q_member_info set hostid={hid} where manid='ord6i'");
        string today = DateTime.Now.ToString("yyyy-MM-dd"), before = DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd");
        // Two paid orders today (30 + 20), a failed one today, and one paid order three days
        // earlier.
        Order("ORD6-I1", "ord6i", 30, today + " 00:00:01", deal: 30);
        Order("ORD6-I2", "ord6i", 20, today + " 00:00:02", deal: 20);
        Order("ORD6-I3", "ord6i", 99, today + " 00:00:03", status: -1, deal: 99);
        Order("ORD6-I4", "ord6i", 15, before + " 12:00:00", deal: 15);
        var b = site.Admin();
        var list = b.Get("HostList.aspx").Body;
        // Takes the __doPostBack target from the link in the cell after h6admin; the quote may be
        // a literal apostrophe or its &#39; entity.
        var target = Regex.Match(list, "h6admin</td>\\s*<td><a[^>]*__doPostBack\\((?:'|&#39;)([^'&]*)").Groups[1].Value;
        Assert.Contains("分站六", list);
        var page = b.PostBack("HostList.aspx", target: target);
        // Posting that target redirects to HostPay for the new host id.
        Assert.EndsWith("HostPay.aspx?hid=" + hid, page.Location);
        var body = b.Get(page.Location).Body;
        // Each day row reads date, host, count, sum; today shows 2 orders and 50 with the failed
        // 99 left out, and exactly two day rows exist.
        Assert.Contains($"<td>{today}</td><td>分站六</td><td>2</td><td>50</td>", body);
        Assert.Contains($"<td>{before}</td><td>分站六</td><td>1</td><td>15</td>", body);
        Assert.Equal(2, Regex.Matches(body, "<td>分站六</td>").Count);
    }
}
