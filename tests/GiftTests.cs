/*
 * Drives the gift admin pages end to end through the shared site fixture. Each test signs in with
 * site.Admin, posts forms through Browser, then checks the Message and reurl cookies, redirect
 * status and Q_goods_info rows read back with site.Scalar. Uploads go through a hand-built
 * multipart post. Files they create in the gift picture folder are deleted in finally blocks.
 */
using System.Net;
using System.Text;
using Xunit;

namespace QCHAT.Tests;

/// <summary>
/// Classes in the same xUnit collection share one fixture and do not run in parallel. The gf8_
/// prefix keeps these rows apart from other tests' rows.
/// </summary>
[Collection("site")]
public class GiftTests(Site site)
{
    /// <summary>
    /// The folder the upload pages save into; the assertions and cleanup look here.
    /// </summary>
    static readonly string Pics = Path.Combine(Site.Root, "site", "礼物图片");
    /// <summary>
    /// Only the first six bytes carry the GIF89a header and the rest are zero. size alone therefore
    /// sets the file length the size limit sees.
    /// </summary>
    static byte[] Gif(int size) { var d = new byte[size]; Encoding.ASCII.GetBytes("GIF89a").CopyTo(d, 0); return d; }

    /// <summary>像浏览器一样以multipart回发，FileUpload1带上文件</summary>
    Page Upload(Browser b, string path, Dictionary<string, string> fields, string button, string file, string type, byte[] data)
    {
        // Starts from the fields of a freshly fetched page, so its hidden fields go back exactly
        // as sent.
        var form = Browser.Fields(b.Get(path).Body);
        foreach (var f in fields) form[f.Key] = f.Value;
        // The button's name marks which submit button was pressed; its value does not matter.
        form[button] = "x";
        var body = new MemoryStream();
        void W(string s) { var d = Encoding.UTF8.GetBytes(s); body.Write(d, 0, d.Length); }
        foreach (var f in form) W($"--QB\r\nContent-Disposition: form-data; name=\"{f.Key}\"\r\n\r\n{f.Value}\r\n");
        // The file part goes last and carries the caller's name and content type, so the extension
        // and type checks see exactly those.
        W($"--QB\r\nContent-Disposition: form-data; name=\"FileUpload1\"; filename=\"{file}\"\r\nContent-Type: {type}\r\n\r\n");
        body.Write(data, 0, data.Length);
        W("\r\n--QB--\r\n");
        var content = new ByteArrayContent(body.ToArray());
        // The boundary QB must match the --QB markers written above.
        content.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=QB");
        // Redirects are not followed and the browser's cookie container is reused. The returned
        // page is therefore the 302 itself, and cookies it sets show up through b.Cookie.
        using var http = new HttpClient(new HttpClientHandler { CookieContainer = b.Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(site.Url) };
        var resp = http.PostAsync(path, content).Result;
        // Kept as b.Last so later steps can read what the upload returned.
        return b.Last = new Page(resp.StatusCode, resp.Content.ReadAsStringAsync().Result, resp.Headers.Location?.ToString());
    }

    /// <summary>
    /// Class 1 and order 5 by default. An empty pic means the picture has to come from an upload.
    /// </summary>
    static Dictionary<string, string> Gift(string name, string pic = "") =>
        new() { ["txttitle"] = name, ["txttp"] = "鲜花", ["txtport"] = "10", ["txtpic"] = pic, ["dpclass"] = "1", ["txtpx"] = "5" };

    [Fact]
    public void AddGiftByPictureNameAndByUpload()
    {
        var b = site.Admin();
        var page = b.PostBack("Gift_Add.aspx", Gift("gf8_name", "rose.gif"), button: "btnAdd");
        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.Contains("礼物gf8_name添加成功", b.Cookie("Message"));
        // Joining the fields with || checks type, points, picture, order and class in one scalar.
        Assert.Equal("鲜花|10|rose.gif|5|1", site.Scalar("select goodsType||'|'||goodsPoint||'|'||goodsPath||'|'||px||'|'||goodsClass from Q_goods_info where goodsName='gf8_name'"));
        try
        {
            Upload(b, "Gift_Add.aspx", Gift("gf8_up"), "btnAdd", "gf8_up.gif", "image/gif", Gif(300));
            Assert.Contains("礼物gf8_up添加成功", b.Cookie("Message"));
            Assert.Equal("gf8_up.gif", site.Scalar("select goodsPath from Q_goods_info where goodsName='gf8_up'"));
            // 300 bytes on disk shows the whole upload was saved.
            Assert.Equal(300, new FileInfo(Path.Combine(Pics, "gf8_up.gif")).Length);
        }
        finally { File.Delete(Path.Combine(Pics, "gf8_up.gif")); }
    }

    [Fact]
    public void AddRefusesMissingFieldsAndWrongFiles()
    {
        var b = site.Admin();
        Assert.Contains("请输入礼物名称", b.PostBack("Gift_Add.aspx", Gift("", "rose.gif"), button: "btnAdd").Body);
        // No picture name and no file, so the Message cookie reports missing parameters.
        b.PostBack("Gift_Add.aspx", Gift("gf8_nopic"), button: "btnAdd");
        Assert.Contains("参数不全", b.Cookie("Message"));
        // 20025 is one byte over the 20024-byte limit.
        Assert.Contains("不能大于20024字节", Upload(b, "Gift_Add.aspx", Gift("gf8_big"), "btnAdd", "gf8_big.gif", "image/gif", Gif(20025)).Body);
        Assert.Contains("图片只能是jpg或gif文件", Upload(b, "Gift_Add.aspx", Gift("gf8_txt"), "btnAdd", "gf8_txt.txt", "text/plain", Gif(10)).Body);
        // An image/gif content type does not get a .aspx name through.
        Assert.Contains("图片只能是jpg或gif文件", Upload(b, "Gift_Add.aspx", Gift("gf8_page"), "btnAdd", "gf8_page.aspx", "image/gif", Gif(10)).Body);
        // None of the refused names reached the table, including the empty one.
        Assert.Equal("0", site.Scalar("select count(*) from Q_goods_info where goodsName in ('','gf8_nopic','gf8_big','gf8_txt','gf8_page')"));
        Assert.False(File.Exists(Path.Combine(Pics, "gf8_big.gif")) || File.Exists(Path.Combine(Pics, "gf8_txt.txt")) || File.Exists(Path.Combine(Pics, "gf8_page.aspx")));
    }

    [Fact]
    public void AddDoesNotOpenWithThirtyGifts()
    {
        // Tops the table up to exactly 30 gifts. If 30 or more already exist, n is zero or
        // negative and nothing is inserted.
        int n = 30 - int.Parse(site.Scalar("select count(*) from Q_goods_info"));
        for (int i = 0; i < n; i++) site.Exec($"insert into Q_goods_info (goodsName,goodsPath) values ('gf8_fill','a.gif')");
        try
        {
            var b = site.Admin();
            var page = b.Get("Gift_Add.aspx");
            // At the cap the page redirects on load instead of showing the form.
            Assert.Equal(HttpStatusCode.Found, page.Status);
            Assert.DoesNotContain("txttitle", page.Body);
            Assert.Contains("不能超过30个", b.Cookie("Message"));
            Assert.Equal("Gift.aspx", b.Cookie("reurl"));
        }
        finally { site.Exec("delete from Q_goods_info where goodsName='gf8_fill'"); }
    }

    [Fact]
    public void ListEditsAndDeletes()
    {
        // px 0 and goodsClass 0 let the later check show these survive a save that changes only
        // name and points.
        site.Exec("insert into Q_goods_info (goodsName,goodsType,goodsPoint,goodsPath,px,goodsClass) values ('gf8_list','花',7,'l.gif',0,0)");
        string id = site.Scalar("select goodsid from Q_goods_info where goodsName='gf8_list'");
        var b = site.Admin();
        var html = b.Get("Gift.aspx").Body;
        Assert.Contains("<td>gf8_list</td>", html);
        // Browser.Target picks the lbEdit of the row holding gf8_list; its redirect carries the
        // row's goodsid.
        Assert.EndsWith("Gift_Edit.aspx?goodsid=" + id, b.PostBack("Gift.aspx", target: Browser.Target(html, "<td>gf8_list</td>", "lbEdit")).Location);
        string path = "Gift_Edit.aspx?goodsid=" + id;
        Assert.Contains("value=\"gf8_list\"", b.Get(path).Body);
        // Only name and points change. The other fields keep the values the page loaded with.
        b.PostBack(path, new() { ["txttitle"] = "gf8_list2", ["txtport"] = "66" }, button: "btnEdit");
        Assert.Contains("礼物gf8_list2修改成功", b.Cookie("Message"));
        Assert.Equal("花|66|l.gif|0|0", site.Scalar($"select goodsType||'|'||goodsPoint||'|'||goodsPath||'|'||px||'|'||goodsClass from Q_goods_info where goodsid={id}"));
        try
        {
            // A .jpg upload on edit replaces goodsPath with the uploaded file name.
            Upload(b, path, new(), "btnEdit", "gf8_edit.jpg", "image/jpeg", Gif(200));
            Assert.Equal("gf8_edit.jpg", site.Scalar($"select goodsPath from Q_goods_info where goodsid={id}"));
            Assert.True(File.Exists(Path.Combine(Pics, "gf8_edit.jpg")));
            Assert.Contains("图片只能是jpg或gif文件", Upload(b, path, new(), "btnEdit", "gf8_edit.aspx", "image/jpeg", Gif(200)).Body);
            Assert.False(File.Exists(Path.Combine(Pics, "gf8_edit.aspx")));
        }
        finally { File.Delete(Path.Combine(Pics, "gf8_edit.jpg")); File.Delete(Path.Combine(Pics, "gf8_edit.aspx")); }
        // An unknown goodsid redirects and reports a failed read.
        Assert.Equal(HttpStatusCode.Found, b.Get("Gift_Edit.aspx?goodsid=99999").Status);
        Assert.Contains("礼物读取失败", b.Cookie("Message"));
        // The list is fetched again because the row now shows gf8_list2.
        b.PostBack("Gift.aspx", target: Browser.Target(b.Get("Gift.aspx").Body, "<td>gf8_list2</td>", "lbDel"));
        Assert.Contains("礼物删除成功", b.Cookie("Message"));
        Assert.Equal("0", site.Scalar($"select count(*) from Q_goods_info where goodsid={id}"));
    }
}
