// 测试台：在新数据库上启动与 start.sh 相同的整套站点，提供保持 Cookie 的客户端与写入测试数据的方法
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QCHAT.Tests;

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

public class Site : IDisposable
{
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    public readonly string Url;
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "qchat-test-" + Guid.NewGuid().ToString("N"));
    readonly Process _stack;

    public Site()
    {
        string http = Environment.GetEnvironmentVariable("QCHAT_TEST_HTTP") ?? "8181";
        Url = "http://127.0.0.1:" + http + "/";
        var psi = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        psi.Environment["QCHAT_NOBUILD"] = "1";
        psi.Environment["QCHAT_HTTP"] = http;
        psi.Environment["QCHAT_SQL"] = Environment.GetEnvironmentVariable("QCHAT_TEST_SQL") ?? "14331";
        psi.Environment["QCHAT_FCGI"] = Environment.GetEnvironmentVariable("QCHAT_TEST_FCGI") ?? "9181";
        psi.Environment["QCHAT_DATA"] = DataDir;
        _stack = Process.Start(psi);
        _stack.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
        _stack.BeginErrorReadLine();
        var started = Task.Run(() => { string line; while ((line = _stack.StandardOutput.ReadLine()) != null) if (line.Contains(Url + "Login.html")) return true; return false; });
        if (!started.Wait(TimeSpan.FromSeconds(120)) || !started.Result)
            throw new Exception("站点未启动");
        Task.Run(() => _stack.StandardOutput.ReadToEnd());
    }

    public void Dispose()
    {
        try { _stack.Kill(true); _stack.WaitForExit(10000); } catch { }
        try { Directory.Delete(DataDir, true); } catch { }
    }

    #region 测试数据
    SqliteConnection Open()
    {
        var conn = new SqliteConnection("Data Source=" + Path.Combine(DataDir, "QCHAT.db") + ";Pooling=False");
        conn.Open();
        return conn;
    }

    public int Exec(string sql)
    {
        using var conn = Open();
        using var cmd = new SqliteCommand(sql, conn);
        return cmd.ExecuteNonQuery();
    }

    public string Scalar(string sql)
    {
        using var conn = Open();
        using var cmd = new SqliteCommand(sql, conn);
        return Convert.ToString(cmd.ExecuteScalar());
    }

    /// <summary>新会员（含余额行），level为Qlevle</summary>
    public void Member(string manid, int level = 1, int points = 0, string nickname = null, int uid = 0)
    {
        Exec($"insert into Q_member_info (manid,nickname,passwd,Qlevle,hostid,uid,Regdate) values ('{manid}','{nickname ?? manid}','x',{level},1,{uid},datetime('now','localtime'))");
        Exec($"insert into Q_member_balance (manid,remainPoint) values ('{manid}',{points})");
        if (level == 6 || level == 7)
            Exec($"insert into Q_girl_info (girlid,codot,duidot) values ('{manid}','1&1&1',5000)");
    }
    #endregion

    /// <summary>已登陆的管理员客户端</summary>
    public Browser Admin()
    {
        var b = new Browser(Url);
        var r = b.Login("admin", "admin888");
        Assert.Contains("indexTop.aspx", r.Body);
        return b;
    }
}

public record Page(HttpStatusCode Status, string Body, string Location);

/// <summary>像浏览器一样保持Cookie、回发表单的客户端</summary>
public class Browser
{
    public readonly CookieContainer Cookies = new();
    readonly HttpClient _http;
    readonly string _url;
    public Page Last;

    public Browser(string url)
    {
        _url = url;
        _http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(url) };
    }

    public string Cookie(string name)
    {
        var c = Cookies.GetCookies(new Uri(_url))[name];
        return c == null ? null : WebUtility.UrlDecode(c.Value);
    }

    Page Send(HttpRequestMessage req)
    {
        var resp = _http.Send(req);
        var body = resp.Content.ReadAsStringAsync().Result;
        return Last = new Page(resp.StatusCode, body, resp.Headers.Location?.ToString());
    }

    public Page Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

    public Page Post(string path, IEnumerable<KeyValuePair<string, string>> form) =>
        Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(form) });

    public Page Login(string id, string pwd, string code = null)
    {
        Get("CheckCode.aspx");
        return Post("Default.aspx", new Dictionary<string, string> { ["LoginID"] = id, ["LoginPWD"] = pwd, ["LogCode"] = code ?? Cookie("CheckCode") });
    }

    /// <summary>
    /// 在path页回发：取GET所得表单的全部字段（隐藏域、文本框、选中的下拉项与勾选框），用fields覆盖；
    /// button为按钮的name，target为__EVENTTARGET（LinkButton或AutoPostBack控件的UniqueID）。
    /// </summary>
    public Page PostBack(string path, Dictionary<string, string> fields = null, string button = null, string target = null, bool get = true)
    {
        string html = get ? Get(path).Body : Last.Body;
        var form = Fields(html);
        form["__EVENTTARGET"] = target ?? "";
        form["__EVENTARGUMENT"] = "";
        if (button != null) form[button] = Regex.Match(html, "name=\"" + Regex.Escape(button) + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        foreach (var f in fields ?? new()) form[f.Key] = f.Value;
        return Post(path, form.Where(f => f.Value != null));
    }

    /// <summary>html中rowText之后第一个ID以id结尾的LinkButton的UniqueID，即回发的__EVENTTARGET</summary>
    public static string Target(string html, string rowText, string id) =>
        Regex.Match(html, Regex.Escape(rowText) + "[\\s\\S]*?__doPostBack\\(&#39;([^&]*" + Regex.Escape(id) + ")&#39;").Groups[1].Value;

    public static Dictionary<string, string> Fields(string html)
    {
        var form = new Dictionary<string, string>();
        string Attr(string tag, string name) { var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\""); return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null; }
        foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string type = (Attr(m.Value, "type") ?? "text").ToLower(), name = Attr(m.Value, "name");
            if (name == null || type is "submit" or "button" or "image" or "file") continue;
            if ((type is "checkbox" or "radio") && !m.Value.Contains("checked")) continue;
            form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(html, "<select[^>]*>([\\s\\S]*?)</select>", RegexOptions.IgnoreCase))
        {
            var options = Regex.Matches(m.Groups[1].Value, "<option[^>]*>");
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            string name = Attr(m.Value.Substring(0, m.Value.IndexOf('>') + 1), "name");
            if (name != null && chosen != null) form[name] = Attr(chosen.Value, "value");
        }
        foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>([\\s\\S]*?)</textarea>", RegexOptions.IgnoreCase))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\n');
        return form;
    }
}
