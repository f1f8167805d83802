// Stand-in for the DotNet4.Utilities HTTP helper (HttpHelper, HttpItem, HttpResult): the members
// mivoVio.Model.Ry3H3Web calls, over HttpWebRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace DotNet4.Utilities
{
    /// <summary>
    /// One request: address, method, headers, body and connection settings.
    /// </summary>
    public class HttpItem
    {
        public string URL { get; set; }
        public string Method { get; set; } = "GET";
        /// <summary>
        /// The request body (already form-encoded by the caller), sent as UTF-8.
        /// </summary>
        public string Postdata { get; set; }
        public string ContentType { get; set; }
        public string Referer { get; set; }
        public string UserAgent { get; set; }
        /// <summary>
        /// The Cookie header text, "name=value; name=value".
        /// </summary>
        public string Cookie { get; set; }
        public bool Allowautoredirect { get; set; }
        /// <summary>
        /// Milliseconds to get the answer / to read or write the stream.
        /// </summary>
        public int Timeout { get; set; } = 100000;
        public int ReadWriteTimeout { get; set; } = 30000;
        public bool KeepAlive { get; set; } = true;
        /// <summary>
        /// "host" or "host:port" of an HTTP proxy; none when empty.
        /// </summary>
        public string ProxyIp { get; set; }
    }

    /// <summary>
    /// The answer: status, headers, the Set-Cookie text and the body as text.
    /// </summary>
    public class HttpResult
    {
        public string Html { get; set; } = "";
        /// <summary>
        /// The answer's Set-Cookie header text.
        /// </summary>
        public string Cookie { get; set; } = "";
        public HttpStatusCode StatusCode { get; set; }
        public WebHeaderCollection Header { get; set; } = new WebHeaderCollection();
    }

    public class HttpHelper
    {
        /// <summary>
        /// Sends the request and reads the answer; an HTTP error status is answered like any
        /// other. A failure with no answer at all (refused, timed out) is thrown.
        /// </summary>
        public HttpResult GetHtml(HttpItem item)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(item.URL);
            request.Method = string.IsNullOrEmpty(item.Method) ? "GET" : item.Method.ToUpper();
            request.Timeout = item.Timeout;
            request.ReadWriteTimeout = item.ReadWriteTimeout;
            request.KeepAlive = item.KeepAlive;
            request.AllowAutoRedirect = item.Allowautoredirect;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (!string.IsNullOrEmpty(item.ContentType)) request.ContentType = item.ContentType;
            if (!string.IsNullOrEmpty(item.Referer)) request.Referer = item.Referer;
            if (!string.IsNullOrEmpty(item.UserAgent)) request.UserAgent = item.UserAgent;
            if (!string.IsNullOrEmpty(item.Cookie)) request.Headers[HttpRequestHeader.Cookie] = item.Cookie;
            if (!string.IsNullOrEmpty(item.ProxyIp)) request.Proxy = new WebProxy(item.ProxyIp.Contains("://") ? item.ProxyIp : "http://" + item.ProxyIp);
            if (request.Method != "GET" && request.Method != "HEAD" && item.Postdata != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(item.Postdata);
                request.ContentLength = body.Length;
                using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            {
                HttpResult result = new HttpResult
                {
                    StatusCode = response.StatusCode,
                    Header = response.Headers,
                    Cookie = response.Headers[HttpResponseHeader.SetCookie] ?? ""
                };
                if (request.Method != "HEAD")
                {
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = response.GetResponseStream()) s.CopyTo(ms);
                    result.Html = GetEncoding(response.ContentType, ms.ToArray()).GetString(ms.ToArray());
                }
                return result;
            }
        }

        /// <summary>
        /// The charset of the Content-Type header, else of the page's meta tag, else UTF-8.
        /// </summary>
        private static Encoding GetEncoding(string contentType, byte[] body)
        {
            Match m = Regex.Match(contentType ?? "", @"charset\s*=\s*[""']?([\w-]+)", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                string head = Encoding.ASCII.GetString(body, 0, Math.Min(body.Length, 2048));
                m = Regex.Match(head, @"<meta[^>]+charset\s*=\s*[""']?([\w-]+)", RegexOptions.IgnoreCase);
            }
            if (m.Success)
            {
                try { return Encoding.GetEncoding(m.Groups[1].Value); } catch (ArgumentException) { }
            }
            return Encoding.UTF8;
        }

        private static readonly HashSet<string> CookieAttributes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "path", "domain", "expires", "max-age", "secure", "httponly", "samesite", "version", "comment" };

        /// <summary>
        /// The name=value pairs of a Set-Cookie text (several cookies joined by commas), without
        /// their attributes: "a=1; b=2", ready for a Cookie header.
        /// </summary>
        public string GetSmallCookie(string strcookie)
        {
            List<string> pairs = new List<string>();
            foreach (string part in (strcookie ?? "").Split(';', ','))
            {
                string p = part.Trim();
                int eq = p.IndexOf('=');
                if (eq <= 0 || CookieAttributes.Contains(p.Substring(0, eq).Trim())) continue;
                pairs.Add(p);
            }
            return string.Join("; ", pairs);
        }
    }
}
