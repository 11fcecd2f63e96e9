// 测试台：在新数据库上启动与 start.sh 相同的整套站点，提供保持 Cookie 的客户端与写入测试数据的方法
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QCHAT.Tests;

/// <summary>
/// Binds the "site" collection to one Site instance shared by every test class marked with it.
/// Together with disabled parallelization, all tests run one at a time against one running site and
/// database.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

public class Site : IDisposable
{
    /// <summary>
    /// Resolves four directory levels above the test binaries, where start.sh is looked up.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    public readonly string Url;
    /// <summary>
    /// Unique temporary directory passed to the site as QCHAT_DATA. Open reads QCHAT.db from it,
    /// and Dispose deletes it.
    /// </summary>
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "qchat-test-" + Guid.NewGuid().ToString("N"));
    readonly Process _stack;

    public Site()
    {
        // Ports come from environment variables with defaults, and the HTTP port also forms Url.
        string http = Environment.GetEnvironmentVariable("QCHAT_TEST_HTTP") ?? "8181";
        Url = "http://127.0.0.1:" + http + "/";
        var psi = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        psi.Environment["QCHAT_NOBUILD"] = "1";
        psi.Environment["QCHAT_HTTP"] = http;
        psi.Environment["QCHAT_SQL"] = Environment.GetEnvironmentVariable("QCHAT_TEST_SQL") ?? "14331";
        psi.Environment["QCHAT_FCGI"] = Environment.GetEnvironmentVariable("QCHAT_TEST_FCGI") ?? "9181";
        psi.Environment["QCHAT_DATA"] = DataDir;
        _stack = Process.Start(psi);
        // Stderr is forwarded to the console and read asynchronously, so the child never blocks on
        // a full error pipe.
        _stack.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
        _stack.BeginErrorReadLine();
        // Startup counts as done when stdout prints a line containing the Login.html URL. If the
        // stream ends first, the task returns false.
        var started = Task.Run(() => { string line; while ((line = _stack.StandardOutput.ReadLine()) != null) if (line.Contains(Url + "Login.html")) return true; return false; });
        // Throws if the site has not announced itself within 120 seconds or its output closed
        // first.
        if (!started.Wait(TimeSpan.FromSeconds(120)) || !started.Result)
            throw new Exception("站点未启动");
        // Keeps draining stdout after startup so the stack does not stall writing to a full pipe.
        Task.Run(() => _stack.StandardOutput.ReadToEnd());
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree started by the script. Errors are ignored so the
        // directory delete is still attempted.
        try { _stack.Kill(true); _stack.WaitForExit(10000); } catch { }
        try { Directory.Delete(DataDir, true); } catch { }
    }

    #region 测试数据
    SqliteConnection Open()
    {
        // Pooling is off so disposing the connection really closes the database file, leaving
        // nothing open when the directory is deleted.
        var conn = new SqliteConnection("Data Source=" + Path.Combine(DataDir, "QCHAT.db") + ";Pooling=False");
        conn.Open();
        return conn;
    }

    public int Exec(string sql)
    {
        using var conn = Open();
        using var cmd = new SqliteCommand(sql, conn);
        // Returns the affected row count; each call opens and closes its own connection.
        return cmd.ExecuteNonQuery();
    }

    public string Scalar(string sql)
    {
        using var conn = Open();
        using var cmd = new SqliteCommand(sql, conn);
        // A null or DBNull result becomes "", so a sum over no rows compares as an empty string.
        return Convert.ToString(cmd.ExecuteScalar());
    }

    /// <summary>新会员（含余额行），level为Qlevle</summary>
    public void Member(string manid, int level = 1, int points = 0, string nickname = null, int uid = 0)
    {
        // New members get hostid 1, password 'x' and the current local time as registration date;
        // values are interpolated unescaped.
        Exec($"insert into Q_member_info (manid,nickname,passwd,Qlevle,hostid,uid,Regdate) values ('{manid}','{nickname ?? manid}','x',{level},1,{uid},datetime('now','localtime'))");
        Exec($"insert into Q_member_balance (manid,remainPoint) values ('{manid}',{points})");
        // Levels 6 and 7 also get a Q_girl_info row.
        if (level == 6 || level == 7)
            Exec($"insert into Q_girl_info (girlid,codot,duidot) values ('{manid}','1&1&1',5000)");
    }
    #endregion

    /// <summary>已登陆的管理员客户端</summary>
    public Browser Admin()
    {
        var b = new Browser(Url);
        var r = b.Login("admin", "admin888");
        // A failed captcha read or login fails the calling test here rather than later.
        Assert.Contains("indexTop.aspx", r.Body);
        return b;
    }
}

/// <summary>
/// Location is the redirect header, or null when there is none.
/// </summary>
public record Page(HttpStatusCode Status, string Body, string Location);

/// <summary>像浏览器一样保持Cookie、回发表单的客户端</summary>
public class Browser
{
    public readonly CookieContainer Cookies = new();
    readonly HttpClient _http;
    readonly string _url;
    /// <summary>
    /// Set by every Send. PostBack with get: false reads its form from it, and tests may assign it
    /// from another Browser to replay that page.
    /// </summary>
    public Page Last;

    public Browser(string url)
    {
        _url = url;
        // Redirects are not followed, so tests see 302 and Location; all cookies land in Cookies.
        _http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(url) };
    }

    public string Cookie(string name)
    {
        // Looks the cookie up for the site root and URL-decodes its value; a missing cookie gives
        // null.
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

    /// <summary>登陆：验证码只在图上，读不准时换一张；code不为null时填它</summary>
    public Page Login(string id, string pwd, string code = null)
    {
        string read = null;
        // Fetches up to 20 images until Read recognises one. The image comes through the same
        // cookie container, so the code the site issues belongs to this client, even when an
        // explicit code is used instead.
        for (int i = 0; read == null && i < 20; i++)
            read = CheckCode.Read(_http.GetByteArrayAsync("CheckCode.aspx").Result);
        return Post("Default.aspx", new Dictionary<string, string> { ["LoginID"] = id, ["LoginPWD"] = pwd, ["LogCode"] = code ?? read });
    }

    /// <summary>
    /// 在path页回发：取GET所得表单的全部字段（隐藏域、文本框、选中的下拉项与勾选框），用fields覆盖；
    /// button为按钮的name，target为__EVENTTARGET（LinkButton或AutoPostBack控件的UniqueID）。
    /// </summary>
    public Page PostBack(string path, Dictionary<string, string> fields = null, string button = null, string target = null, bool get = true)
    {
        // With get false no request is made; the form comes from Last.
        string html = get ? Get(path).Body : Last.Body;
        var form = Fields(html);
        // Always sent, empty for plain button postbacks.
        form["__EVENTTARGET"] = target ?? "";
        form["__EVENTARGUMENT"] = "";
        // The clicked button's value is read from its tag, which must have name before value; if
        // there is no match the value is empty.
        if (button != null) form[button] = Regex.Match(html, "name=\"" + Regex.Escape(button) + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        foreach (var f in fields ?? new()) form[f.Key] = f.Value;
        // Null values are dropped, such as an option without a value attribute.
        return Post(path, form.Where(f => f.Value != null));
    }

    /// <summary>html中rowText之后第一个ID以id结尾的LinkButton的UniqueID，即回发的__EVENTTARGET</summary>
    public static string Target(string html, string rowText, string id) =>
        Regex.Match(html, Regex.Escape(rowText) + "[\\s\\S]*?__doPostBack\\(&#39;([^&]*" + Regex.Escape(id) + ")&#39;").Groups[1].Value;

    public static Dictionary<string, string> Fields(string html)
    {
        var form = new Dictionary<string, string>();
        // Reads a double-quoted attribute preceded by whitespace and HTML-decodes it; returns null
        // if it is absent.
        string Attr(string tag, string name) { var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\""); return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null; }
        foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            // An input without a type is treated as text.
            string type = (Attr(m.Value, "type") ?? "text").ToLower(), name = Attr(m.Value, "name");
            // Buttons are skipped; PostBack adds only the one clicked.
            if (name == null || type is "submit" or "button" or "image" or "file") continue;
            // Unchecked boxes and radios are left out, as a browser does; "checked" is matched
            // anywhere in the tag.
            if ((type is "checkbox" or "radio") && !m.Value.Contains("checked")) continue;
            // A checked box with no value posts "on".
            form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(html, "<select[^>]*>([\\s\\S]*?)</select>", RegexOptions.IgnoreCase))
        {
            var options = Regex.Matches(m.Groups[1].Value, "<option[^>]*>");
            // The selected option wins, otherwise the first, matching browser defaults.
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            // The name comes from the opening select tag only, so option attributes cannot match.
            string name = Attr(m.Value.Substring(0, m.Value.IndexOf('>') + 1), "name");
            if (name != null && chosen != null) form[name] = Attr(chosen.Value, "value");
        }
        foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>([\\s\\S]*?)</textarea>", RegexOptions.IgnoreCase))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\n');
        return form;
    }
}

/// <summary>读验证码图：解出PNG里深蓝的笔画，逐列与各字形比对；四个字形须完全吻合，否则返回null</summary>
public static class CheckCode
{
    // 每个字形是它各列的笔画位（第y行为第y位），取自站点以 DejaVu Sans Bold 画出的验证码
    static readonly (char Char, int[] Cols)[] Glyphs = "2=30180,381c0,3c0c0,3e0c0,370c0,339c0,31fc0,30f80,30300 3=18000,300c0,318c0,318c0,318c0,3bdc0,3ffc0,1f780,e300 4=f000,f800,ce00,c780,c1c0,3ffc0,3ffc0,3ffc0,c000 5=18000,38fc0,30fc0,30cc0,30cc0,39cc0,3fcc0,1f8c0,f000 6=7e00,1ff00,1ff80,39dc0,30cc0,30cc0,3fcc0,1f8c0,f080 7=c0,c0,380c0,3e0c0,3f8c0,7fc0,1fc0,7c0,c0 8=e300,1f780,3ffc0,318c0,318c0,318c0,3ffc0,1ff80,1e700 9=f00,31f80,33fc0,330c0,330c0,3b9c0,1ffc0,ff80,7e00 A=20000,3c000,3f800,1fe00,ffc0,c7c0,c3c0,dfc0,ff80,3fc00,3e000,30000 B=3ffc0,3ffc0,3ffc0,39dc0,318c0,318c0,31dc0,3ffc0,1ff80,1e300 C=7e00,ff00,1ff80,3c3c0,381c0,300c0,300c0,300c0,381c0,18180 D=3ffc0,3ffc0,3ffc0,381c0,300c0,300c0,381c0,381c0,1ff80,1ff80,7e00 E=3ffc0,3ffc0,3ffc0,39dc0,318c0,318c0,318c0,318c0,300c0 F=3ffc0,3ffc0,3ffc0,1dc0,18c0,18c0,18c0,18c0,c0 G=7e00,ff00,1ff80,3c3c0,381c0,300c0,318c0,318c0,3f8c0,1f980,1f980 H=3ffc0,3ffc0,3ffc0,1c00,1800,1800,1800,1800,3ffc0,3ffc0,3ffc0 J=180000,1c0000,1fffc0,fffc0,fffc0 K=3ffc0,3ffc0,3ffc0,3c00,3e00,7f00,e780,1c3c0,381c0,300c0,20040 L=3ffc0,3ffc0,3ffc0,38000,30000,30000,30000,30000,30000 M=3ffc0,3ffc0,3ffc0,3c0,f80,3e00,f800,f800,3e00,fc0,3c0,3ffc0,3ffc0 N=3ffc0,3ffc0,3ffc0,7c0,f80,3e00,f800,3e000,3ffc0,3ffc0,3ffc0 P=3ffc0,3ffc0,3ffc0,39c0,30c0,30c0,39c0,3fc0,1f80,f00 Q=7e00,ff00,1ff80,383c0,381c0,300c0,300c0,781c0,fc380,9ff80,ff00,3c00 R=3ffc0,3ffc0,3ffc0,39c0,30c0,30c0,ffc0,1ffc0,3cf80,38000,20000 S=18700,38f80,31fc0,31cc0,318c0,318c0,3f8c0,1f9c0,1f180 T=c0,c0,c0,c0,3ffc0,3ffc0,3ffc0,c0,c0,c0,c0 U=1fc0,ffc0,1ffc0,3e000,30000,30000,30000,3e000,1ffc0,ffc0,1fc0 V=40,3c0,1fc0,7f80,3fc00,3e000,3c000,3f800,1ff00,3fc0,7c0,c0 W=3c0,7fc0,3ff80,3f800,3c000,3fc00,7fc0,3c0,fc0,ff80,3f800,3c000,3fe00,3ffc0,1fc0,1c0 X=300c0,381c0,3e7c0,ff80,7e00,3e00,ff00,1e7c0,3c3c0,300c0,20040 Y=40,1c0,3c0,f80,3ff00,3fc00,3fe00,1f00,7c0,1c0,c0 Z=380c0,3c0c0,3e0c0,3f8c0,33cc0,31ec0,30fc0,307c0,301c0,300c0"
        .Split(' ').Select(g => (g[0], g[2..].Split(',').Select(c => Convert.ToInt32(c, 16)).ToArray())).OrderByDescending(g => g.Item2.Length).ToArray();

    public static string Read(byte[] png)
    {
        // Each entry is a bitmask of stroke pixels in one column.
        int[] cols = Columns(png);
        string code = "";
        int x = 0;
        // Exactly four characters are read: blank columns are skipped, then glyphs are tried
        // longest first, so a wider glyph wins over a narrower one that matches its start.
        for (int k = 0; k < 4; k++)
        {
            while (x < cols.Length && cols[x] == 0) x++;
            var g = Glyphs.FirstOrDefault(t => x + t.Cols.Length <= cols.Length && t.Cols.SequenceEqual(cols[x..(x + t.Cols.Length)]));
            // A default tuple has null Cols, meaning no glyph matched here.
            if (g.Cols == null) return null;
            code += g.Char;
            x += g.Cols.Length;
        }
        // Any stroke left after the fourth character makes the read fail.
        return cols.Skip(x).Any(c => c != 0) ? null : code;
    }

    static int BigEndian(byte[] d, int p) => d[p] << 24 | d[p + 1] << 16 | d[p + 2] << 8 | d[p + 3];

    /// <summary>8位RGBA的PNG：按行去掉过滤，蓝比红多出70以上的点算笔画</summary>
    static int[] Columns(byte[] png)
    {
        // Width and height come from the IHDR fields at offsets 16 and 20; stride assumes 4 bytes
        // per pixel.
        int w = BigEndian(png, 16), h = BigEndian(png, 20), stride = w * 4;
        var idat = new MemoryStream();
        // Walks chunks from after the 8-byte signature, each taking 12 bytes plus its length, and
        // joins all IDAT data in order.
        for (int p = 8; p < png.Length; p += 12 + BigEndian(png, p))
            if (System.Text.Encoding.ASCII.GetString(png, p + 4, 4) == "IDAT") idat.Write(png, p + 8, BigEndian(png, p));
        idat.Position = 0;
        var raw = new MemoryStream();
        new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
        byte[] d = raw.ToArray();
        var cols = new int[w];
        var prev = new byte[stride];
        for (int y = 0; y < h; y++)
        {
            // Every scanline starts with one filter byte, so row y begins at y × (stride + 1).
            int f = d[y * (stride + 1)];
            var line = d[(y * (stride + 1) + 1)..((y + 1) * (stride + 1))];
            for (int i = 0; i < stride; i++)
            {
                // a is the byte one pixel left, b the byte above, c the byte above-left; the first
                // row uses zeros as its previous row.
                int a = i >= 4 ? line[i - 4] : 0, b = prev[i], c = i >= 4 ? prev[i - 4] : 0;
                int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                // Filters 1–4 are Sub, Up, Average and Paeth, with Paeth preferring a, then b,
                // then c on ties. Byte addition wraps modulo 256, and 0 leaves the line as is.
                line[i] += (byte)(f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0);
            }
            for (int x = 0; x < w; x++)
                if (line[x * 4 + 2] - line[x * 4] > 70) cols[x] |= 1 << y;
            // The unfiltered line becomes the previous row, since later rows' filters refer to
            // reconstructed bytes.
            prev = line;
        }
        return cols;
    }
}
