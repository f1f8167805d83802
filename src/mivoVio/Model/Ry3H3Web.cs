/*
 * An HTTP helper built on HttpHelper that posts forms to and fetches pages from the sites DidAPI
 * knows, keeping one session cookie in a private field. The login methods post URL-encoded
 * credentials plus an hour-based MD5 code, store the returned cookie and classify the response by
 * looking for fixed text; the Post and Get overloads without a cookie argument then reuse it. Get
 * probes non-page URLs with GetSize and refuses bodies of about 10 MB or more. Failures are caught
 * and become empty HttpResult objects or 0/-1 sizes. Referer and Timeout are shared settings read
 * by the requests.
 */
using DotNet4.Utilities;
using DyAPI.API;
using quadaDex;
using System;
using System.Net;
using System.Text;

namespace mivoVio.Model
{
    public class Ry3H3Web
    {
        private const string BrowserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";

        /// <summary>
        /// The cookie check is inside the try, so a null cookie throws there and the caller gets a
        /// default HttpResult.
        /// </summary>
        public HttpResult Post(string url, string post, string cookie)
        {
            try
            {
                HttpHelper http = new HttpHelper();
                HttpItem item = new HttpItem()
                {
                    URL = url,
                    Postdata = post,
                    Referer = Referer,
                    ContentType = "application/x-www-form-urlencoded",
                    UserAgent = BrowserAgent,
                    Method = "POST",
                    Allowautoredirect = true
                };
                // An empty cookie leaves the item's cookie unset instead of sending an empty
                // header value.
                if (cookie.Length != 0)
                {
                    item.Cookie = cookie;
                }
                return http.GetHtml(item);
            }
            catch
            {
                // Any exception, network or otherwise, becomes a default HttpResult with no status
                // checked by callers.
                return new HttpResult();
            }
        }

        /// <summary>
        /// Same request as the three-argument form, but sent through ProxyIp and without setting
        /// Allowautoredirect.
        /// </summary>
        public HttpResult Post(string url, string post, string cookie, string ip)
        {
            try
            {
                HttpHelper http = new HttpHelper();
                HttpItem item = new HttpItem()
                {
                    URL = url,
                    Postdata = post,
                    Referer = Referer,
                    ContentType = "application/x-www-form-urlencoded",
                    UserAgent = BrowserAgent,
                    Method = "POST",
                    ProxyIp = ip
                };
                if (cookie.Length != 0)
                {
                    item.Cookie = cookie;
                }
                return http.GetHtml(item);
            }
            catch
            {
                return new HttpResult();
            }
        }

        /// <summary>
        /// Uses the stored session cookie, which stays empty until a login method runs.
        /// </summary>
        public HttpResult Post(string url, string post)
        {
            return Post(url, post, cookie);
        }

        /// <summary>
        /// Tries a HEAD request and reads Content-Length. If that header is missing or zero, it
        /// repeats the request as a GET with 3-second timeouts and returns the response's
        /// ContentLength, which is -1 when the server sends none. A 405 reply also falls back to a
        /// GET, using default timeouts. Any other status or any exception yields 0.
        /// </summary>
        public long GetSize(string url)
        {
            try
            {
                HttpHelper http = new HttpHelper();
                HttpItem item = new HttpItem()
                {
                    URL = url,
                    Method = "HEAD",
                    Allowautoredirect = true,
                    Timeout = Timeout,
                    ReadWriteTimeout = Timeout,
                    UserAgent = BrowserAgent,
                    KeepAlive = false
                };
                HttpResult result = http.GetHtml(item);
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    // The default of 0 means a missing or non-numeric header behaves like a zero
                    // length and triggers the GET fallback.
                    long size = VarExtension.ToInt64(result.Header["Content-Length"], 0);
                    if (size == 0)
                    {
                        // A process-wide setting that affects every later connection made through
                        // ServicePointManager, not just this request.
                        ServicePointManager.DefaultConnectionLimit = 512;
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                        request.AllowAutoRedirect = true;
                        request.Timeout = 3000;
                        request.ReadWriteTimeout = 3000;
                        request.ContinueTimeout = 3000;
                        // GetResponse sends the full GET, but only the headers are used; disposing
                        // the response closes it without reading the body.
                        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                            return response.ContentLength;
                    }
                    return size;
                }
                // Servers that refuse HEAD get a plain GET instead.
                if (result.StatusCode == HttpStatusCode.MethodNotAllowed)
                {
                    ServicePointManager.DefaultConnectionLimit = 512;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        return response.ContentLength;
                }
                // Other statuses return 0, the same value as an empty resource.
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// HEAD only, with no GET fallback: 0 for a non-OK status or a missing header, and -1 only
        /// when an exception is thrown.
        /// </summary>
        public long GetSize2(string url)
        {
            try
            {
                HttpHelper http = new HttpHelper();
                HttpItem item = new HttpItem()
                {
                    URL = url,
                    Method = "HEAD",
                    Allowautoredirect = true,
                    Timeout = Timeout,
                    ReadWriteTimeout = Timeout,
                    UserAgent = BrowserAgent
                };
                HttpResult result = http.GetHtml(item);
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    return VarExtension.ToInt64(result.Header["Content-Length"], 0);
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public HttpResult Get(string url, string cookie)
        {
            // URLs containing .htm, .asp or .php are treated as pages and skip the size probe; all
            // others are probed first.
            if (VarExtension.IndexOfEx(url, ".htm") < 0 && VarExtension.IndexOfEx(url, ".asp") < 0 && VarExtension.IndexOfEx(url, ".php") < 0)
            {
                // Integer division truncates: 10,485,759 bytes gives 9 and passes, while
                // 10,485,760 gives 10 and is refused. A probe result of 0 or -1 gives 0 and
                // passes.
                long sizeMb = GetSize(url) / 1024 / 1024;
                if (sizeMb >= 10)
                {
                    return new HttpResult() { StatusCode = HttpStatusCode.BadRequest };
                }
            }
            try
            {
                HttpHelper http = new HttpHelper();
                HttpItem item = new HttpItem()
                {
                    URL = url,
                    UserAgent = BrowserAgent
                };
                if (cookie.Length != 0)
                {
                    item.Cookie = cookie;
                }
                // The same Timeout value bounds both connecting and reading.
                item.Allowautoredirect = true;
                item.Referer = Referer;
                item.Timeout = Timeout;
                item.ReadWriteTimeout = Timeout;
                HttpResult result = http.GetHtml(item);
                // Counts characters, not bytes, and uses > rather than >=, so a body is dropped
                // only from 11,534,336 characters (11 × 1,048,576) upward.
                long htmlMb = result.Html.Length / 1024 / 1024;
                if (htmlMb > 10)
                {
                    return new HttpResult() { StatusCode = HttpStatusCode.BadRequest, Html = "" };
                }
                string lowerHtml = result.Html.ToLower();
                // After lower-casing, a body containing neither "html" nor "document" is replaced
                // by an empty result, which also drops its status code and cookie.
                if (VarExtension.IndexOfEx(lowerHtml, "html") < 0 && VarExtension.IndexOfEx(lowerHtml, "document") < 0)
                {
                    return new HttpResult() { Html = "" };
                }
                return result;
            }
            catch
            {
                // Any exception yields an empty Html rather than a null body.
                return new HttpResult() { Html = "" };
            }
        }

        public HttpResult Get(string url)
        {
            return Get(url, cookie);
        }

        /// <summary>
        /// A read-only view of the session cookie set by the login methods.
        /// </summary>
        public string Cookie
        {
            get
            {
                return cookie;
            }
        }

        /// <summary>
        /// Encodes every byte, letters and digits included, as % plus two lower-case hex digits, so
        /// "a" becomes "%61".
        /// </summary>
        public string UrlEncode(string str)
        {
            return UrlEncode(str, Encoding.UTF8);
        }

        public string UrlEncode(string str, Encoding encode)
        {
            StringBuilder sb = new StringBuilder();
            byte[] bytes = encode.GetBytes(str);
            for (int i = 0; i < bytes.Length; i++)
            {
                sb.Append("%" + bytes[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Upper-case hex MD5 of the UTF-8 bytes; the login callers lower-case it before sending.
        /// </summary>
        public string GetMD5(string str)
        {
            StringBuilder sb = new StringBuilder();
            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Sets Referer to the site root for this and later requests. The code hash comes from
        /// mideRix.MD5Sha1 rather than GetMD5, the raw cookie is stored without GetSmallCookie, and
        /// the method returns 1 only when the success text appears, otherwise -1.
        /// </summary>
        public int Login_zaldatix()
        {
            Referer = DidAPI.GetSiteUrl(DidAPI.DidEnum.Ry3h3);
            HttpResult result = Post(DidAPI.GetSiteUrl(DidAPI.DidEnum.Ry3h3) + "index.php?m=admin&c=index&a=dxloginggnggnbiexiang&dosubmit=1",
                "username=" + UrlEncode(UserName) + "&password=" + UrlEncode(PassWord) + "&code=" + mideRix.MD5Sha1.GetMD5(DateTime.Now.ToString("yyyyMMddHH")).ToLower());
            string html = result.Html;
            cookie = result.Cookie;
            if (VarExtension.IndexOfEx(html, "登录成功") >= 0)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Picks the login URL for the site; Ry87gApp shares the Ry87g URL, and any other value
        /// leaves loginUrl empty. Returns -1 for credential errors, -2 for an empty response, 1 for
        /// success, and -1000 otherwise, with result_str holding the message.
        /// </summary>
        public int Login(DidAPI.DidEnum did, out string result_str)
        {
            string loginUrl = "";
            result_str = "";
            switch (did)
            {
                case DidAPI.DidEnum.Ry3h3:
                    loginUrl = DidAPI.GetSiteUrl(DidAPI.DidEnum.Ry3h3) + "index.php?m=admin&c=index&a=dxloginggnggnbiexiang&dosubmit=1";
                    break;
                case DidAPI.DidEnum.Ry87g:
                case DidAPI.DidEnum.Ry87gApp:
                    loginUrl = DidAPI.GetSiteUrl(DidAPI.DidEnum.Ry87g) + "index.php?m=admin&c=index&a=gggloginggnggnbiexiang&dosubmit=1";
                    break;
                case DidAPI.DidEnum.Pelnedex:
                    loginUrl = DidAPI.GetSiteUrl(DidAPI.DidEnum.Pelnedex) + "index.php?m=admin&c=index&a=dxloginggnggnbiexiang&dosubmit=1";
                    break;
                case DidAPI.DidEnum.NewSite:
                    loginUrl = DidAPI.GetSiteUrl(DidAPI.DidEnum.NewSite) + "index.php?m=admin&c=index&a=dxloginggnggnbiexiang&dosubmit=1";
                    break;
            }
            // The code is the lower-case MD5 of the local time formatted yyyyMMddHH, so it changes
            // every hour.
            HttpResult result = Post(loginUrl, "username=" + UrlEncode(UserName) + "&password=" + UrlEncode(PassWord) + "&code=" + GetMD5(DateTime.Now.ToString("yyyyMMddHH")).ToLower());
            string html = result.Html;
            HttpHelper http = new HttpHelper();
            // Stored even when the login fails, replacing any earlier session cookie.
            cookie = http.GetSmallCookie(result.Cookie);
            // Credential error texts are checked before the empty-body and success checks, so
            // their order decides which code a mixed page gets.
            if (VarExtension.IndexOfEx(html, "用户名不能为空") >= 0 || VarExtension.IndexOfEx(html, "管理员不存在") >= 0 || VarExtension.IndexOfEx(html, "密码错误") >= 0)
            {
                result_str = "账号或密码不正确";
                return -1;
            }
            else if (html.Length == 0)
            {
                result_str = "无法获取信息";
                return -2;
            }
            else if (VarExtension.IndexOfEx(html, "登录成功") >= 0)
            {
                result_str = "登录成功";
                return 1;
            }
            else
            {
                HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(html);
                // For unknown pages, the message is the text of the first div with class 'content
                // guery', or a generic reason when there is none.
                HtmlAgilityPack.HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("//div[@class='content guery']");
                if (nodes != null && nodes.Count > 0)
                {
                    result_str = nodes[0].InnerText;
                }
                else
                {
                    result_str = "其它原因";
                }
                return -1000;
            }
        }

        /// <summary>
        /// Only an empty body or a credential error text counts as failure; any other response
        /// returns 1 even without the success text.
        /// </summary>
        public int Login_soldavel()
        {
            HttpResult result = Post(DidAPI.GetSiteUrl(DidAPI.DidEnum.Ry87g) + "index.php?m=admin&c=index&a=gggloginggnggnbiexiang&dosubmit=1",
                "username=" + UrlEncode(UserName) + "&password=" + UrlEncode(PassWord) + "&code=" + GetMD5(DateTime.Now.ToString("yyyyMMddHH")).ToLower());
            string html = result.Html;
            HttpHelper http = new HttpHelper();
            cookie = http.GetSmallCookie(result.Cookie);
            if (VarExtension.IndexOfEx(html, "用户名不能为空") >= 0 || VarExtension.IndexOfEx(html, "管理员不存在") >= 0 || VarExtension.IndexOfEx(html, "密码错误") >= 0 || html.Length == 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sends the literal username and password in the post body, not the UserName and PassWord
        /// fields, and goes through ProxyIp with the current cookie attached.
        /// </summary>
        public int Login_Pelnedex()
        {
            HttpResult result = Post(DidAPI.GetSiteUrl(DidAPI.DidEnum.Pelnedex) + "index.php?m=admin&c=index&a=dxloginggnggnbiexiang&dosubmit=1",
                "username=<LAYOUT_USERNAME>&password=<LAYOUT_PASSWORD>&code=" + GetMD5(DateTime.Now.ToString("yyyyMMddHH")).ToLower(), cookie, ProxyIp);
            string html = result.Html;
            HttpHelper http = new HttpHelper();
            cookie = http.GetSmallCookie(result.Cookie);
            if (VarExtension.IndexOfEx(html, "用户名不能为空") >= 0 || VarExtension.IndexOfEx(html, "管理员不存在") >= 0 || VarExtension.IndexOfEx(html, "密码错误") >= 0 || html.Length == 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sent with every Post and Get; it is set automatically only by Login_zaldatix.
        /// </summary>
        public string Referer { get; set; } = "";

        /// <summary>
        /// The HTTP proxy ("host" or "host:port") Login_Pelnedex signs in through.
        /// </summary>
        public string ProxyIp { get; set; } = "203.0.113.10";

        /// <summary>
        /// Milliseconds, applied to Get and to the HEAD probes; the Post overloads do not set it.
        /// </summary>
        public int Timeout { get; set; } = 10000;

        /// <summary>
        /// The session cookie shared by the cookie-less Post and Get overloads; each login
        /// overwrites it.
        /// </summary>
        private string cookie = "";
        /// <summary>
        /// URL-encoded into the body by Login, Login_zaldatix and Login_soldavel.
        /// </summary>
        public string UserName = "<USERNAME>";
        public string PassWord = "<PASSWORD>";
    }
}
