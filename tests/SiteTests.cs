using System.Net;
using DotNet4.Utilities;
using DyAPI.API;
using galleDex;
using galleDex.MSSQLTables;
using mivoVio.Model;
using quadaDexDb;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Ry3H3Web against the site backend stand-in (accounts in tests/site_accounts.txt), its
    /// address read from Division.backUrl in the central database.
    /// </summary>
    public class SiteTests
    {
        static string Site(string name) => "http://127.0.0.1:" + TestEnv.SitePort + "/" + name + "/";
        /// <summary>
        /// Taken once for the class: FreePort opens a loopback listener on port 0, reads the port
        /// it was given and stops it, so connections there are refused while nothing else claims
        /// it.
        /// </summary>
        static readonly int ClosedPort = TestEnv.FreePort();

        public SiteTests()
        {
            // Must come first, because SetSite connects with this text.
            Static_Config.Process_SQLCon = TestEnv.SqlCon;
            SetSite(DidAPI.DidEnum.Ry3h3, Site("ry3h3"));
            SetSite(DidAPI.DidEnum.Ry87g, Site("ry87g"));
            SetSite(DidAPI.DidEnum.Pelnedex, Site("pelnedex"));
            // A backend that answers nothing.
            SetSite(DidAPI.DidEnum.NewSite, "http://127.0.0.1:" + ClosedPort + "/");
        }

        /// <summary>
        /// Updates backUrl in the division's row, and when no row matched it inserts one named
        /// after the enum value; a failed connection or insert fails the test.
        /// </summary>
        static void SetSite(DidAPI.DidEnum did, string url)
        {
            IDbInterface db = Static_Config.DataProvider();
            Assert.Equal(RESULT_PARA.CONN_OK, db.ConnDb(Static_Config.Process_SQLCon));
            var rq = new RyQuickSQL(TableDivision.TableName);
            rq.AddField(TableDivision.backUrl, url);
            rq.AddParameter(TableDivision.dId, (int)did);
            // The update's row count is 0 when the division has no row yet, and that is the only
            // case that inserts.
            if (db.ExecuteNonQuery(rq.GetUpdateSQL() + " where dId=@dId", rq) < 1)
                Assert.True(TestEnv.Insert(db, TableDivision.TableName, TableDivision.dId, (int)did,
                    TableDivision.Name, did.ToString(), TableDivision.backUrl, url) > 0);
            db.Free();
        }

        static Ry3H3Web Web(string user, string pwd) => new Ry3H3Web { UserName = user, PassWord = pwd };

        [Fact]
        public void Login_SignsIn_AndKeepsTheCookieForLaterPages()
        {
            var web = Web("admin", "s3cret");
            // A return of 1 means signed in, and the out parameter carries the backend's reply
            // text.
            Assert.Equal(1, web.Login(DidAPI.DidEnum.Ry3h3, out string text));
            Assert.Equal("登录成功", text);
            // The name=value pairs only, ready to send back.
            Assert.Matches(@"^PHPSESSID=\w+; admin_username=admin$", web.Cookie);
            string main = Site("ry3h3") + "index.php?m=admin&c=index&a=public_main";
            // The one-argument Get sends the kept cookie and sees the signed-in page; passing ""
            // sends no cookie, so the same page asks to sign in.
            Assert.Contains("欢迎 admin", web.Get(main).Html);
            Assert.Contains("请先登录", web.Get(main, "").Html);
        }

        /// <summary>
        /// Backend replies and the codes they map to: -1 for a wrong or empty account, -1000 for a
        /// locked one, 1 for success with a non-ASCII account, and -2 with "无法获取信息" when the
        /// backend can't be reached.
        /// </summary>
        [Theory]
        [InlineData(DidAPI.DidEnum.Ry3h3, "", "x", -1, "账号或密码不正确")]
        [InlineData(DidAPI.DidEnum.Ry3h3, "nobody", "x", -1, "账号或密码不正确")]
        [InlineData(DidAPI.DidEnum.Ry87g, "admin", "bad", -1, "账号或密码不正确")]
        [InlineData(DidAPI.DidEnum.Ry87g, "locked", "pass", -1000, "账号已被锁定")]
        [InlineData(DidAPI.DidEnum.Ry87gApp, "张三", "密码1", 1, "登录成功")]
        [InlineData(DidAPI.DidEnum.NewSite, "admin", "s3cret", -2, "无法获取信息")]
        public void Login_AnswersEachReplyOfTheBackend(DidAPI.DidEnum did, string user, string pwd, int code, string text)
        {
            Assert.Equal(code, Web(user, pwd).Login(did, out string got));
            Assert.Equal(text, got);
        }

        [Fact]
        public void Login_zaldatix_soldavel_And_Pelnedex_SignInOrRefuse()
        {
            var web = Web("admin", "s3cret");
            // These two sign in with the client's own account and return 1 or -1, keeping the
            // session cookie as Login does.
            Assert.Equal(1, web.Login_zaldatix());
            Assert.Contains("PHPSESSID=", web.Cookie);
            Assert.Equal(1, web.Login_soldavel());
            Assert.Equal(-1, Web("admin", "bad").Login_zaldatix());
            Assert.Equal(-1, Web("nobody", "x").Login_soldavel());
            // Form-encoded, so &, + and % in a password arrive as typed.
            Assert.Equal(1, Web("amp", "a&b+c%1").Login_zaldatix());
            // Login_Pelnedex posts an account of its own through its proxy: the stand-in, standing in for a host only the proxy reaches.
            SetSite(DidAPI.DidEnum.Pelnedex, "http://site.invalid/pelnedex/");
            var pel = new Ry3H3Web { ProxyIp = "127.0.0.1:" + TestEnv.SitePort };
            Assert.Equal(1, pel.Login_Pelnedex());
            Assert.Contains("PHPSESSID=", pel.Cookie);
            // A backend that answers nothing is no sign-in.
            SetSite(DidAPI.DidEnum.Ry87g, "http://127.0.0.1:" + ClosedPort + "/");
            // Re-pointing Ry87g turns Login_soldavel to -1, so it reads that division's address.
            Assert.Equal(-1, web.Login_soldavel());
        }

        [Fact]
        public void Get_SizesNonPagesFirst_AndGivesNoTextForNonHtml()
        {
            var web = Web("admin", "s3cret");
            // By these checks Get sizes a non-page first: the 10 MB file comes back with status
            // 400 and no text, and the 100-byte file still gives empty text.
            HttpResult big = web.Get(Site("ry3h3") + "files/10485760.bin", "");
            Assert.Equal(HttpStatusCode.BadRequest, big.StatusCode);
            Assert.Equal("", big.Html);
            Assert.Equal("", web.Get(Site("ry3h3") + "files/100.bin").Html);
            // echo.php writes back the method and the cookie it received.
            Assert.Contains("<p>GET</p><p>cookie:a=1</p>", web.Get(Site("ry3h3") + "echo.php", "a=1").Html);
        }

        [Fact]
        public void Post_SendsTheFormAndCookie_DirectOrThroughAProxy()
        {
            var web = Web("admin", "s3cret");
            string echo = Site("ry3h3") + "echo.php";
            // The caller URL-encodes the title, and the echo shows it decoded, along with the
            // cookie passed as the third argument.
            string html = web.Post(echo, "title=" + web.UrlEncode("标题 1") + "&n=2", "sid=9").Html;
            Assert.Contains("<p>POST</p><p>cookie:sid=9</p><p>title=标题 1</p><p>n=2</p>", html);
            // With no cookie argument, none is sent.
            Assert.Contains("<p>cookie:</p><p>n=3</p>", web.Post(echo, "n=3").Html);
            // The four-argument Post goes through a proxy: the stand-in also answers as the proxy of a host it stands for.
            html = web.Post("http://site.invalid/x/echo.php", "n=4", "", "127.0.0.1:" + TestEnv.SitePort).Html;
            Assert.Contains("<p>n=4</p>", html);
            // An unreachable host yields empty text rather than an exception.
            Assert.Equal("", web.Post("http://127.0.0.1:" + ClosedPort + "/echo.php", "n=5").Html);
        }

        [Fact]
        public void GetSize_ReadsContentLength_FallingBackWhenHeadIsRefused()
        {
            var web = Web("admin", "s3cret");
            // Both read the length from the server's answer when HEAD is allowed.
            Assert.Equal(20971520, web.GetSize(Site("ry3h3") + "files/20971520.bin"));
            Assert.Equal(20971520, web.GetSize2(Site("ry3h3") + "files/20971520.bin"));
            // HEAD answered 405: GetSize asks with GET, GetSize2 gives 0.
            Assert.Equal(300, web.GetSize(Site("ry3h3") + "nohead/files/300.bin"));
            Assert.Equal(0, web.GetSize2(Site("ry3h3") + "nohead/files/300.bin"));
            Assert.Equal(0, web.GetSize(Site("ry3h3") + "missing.bin"));
            string closed = "http://127.0.0.1:" + ClosedPort + "/a.bin";
            // For an unreachable host GetSize gives 0 and GetSize2 gives -1, so only GetSize2
            // tells a failed request apart from a missing file.
            Assert.Equal(0, web.GetSize(closed));
            Assert.Equal(-1, web.GetSize2(closed));
        }

        [Fact]
        public void UrlEncode_And_GetMD5()
        {
            var web = new Ry3H3Web();
            // Every byte is encoded, letters too, as lowercase hex of the UTF-8 bytes: 'a' is %61,
            // the space %20, 中 the three bytes %e4%b8%ad, and the tab %09.
            Assert.Equal("%61%20%e4%b8%ad%09", web.UrlEncode("a 中\t"));
            // Uppercase hex of the MD5 digest of the text.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", web.GetMD5("abc"));
        }
    }
}
