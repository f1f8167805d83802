// Stand-in for a department's site backend (what mivoVio.Model.Ry3H3Web talks to): a small HTTP
// server on loopback. Usage: SiteServer.exe <port> <accounts file>
//   .../index.php?...&a=*loginggnggnbiexiang  POST username, password, code (md5 of yyyyMMddHH):
//       登录成功 with a session cookie, 用户名不能为空, 管理员不存在, 密码错误, or a page whose
//       div.content guery holds the reason (a wrong code, or the account's own reason).
//   .../index.php?...&a=public_main           the admin page of the session's cookie.
//   .../echo.php                               an HTML page of the method, cookie and form fields.
//   .../files/<n>.bin                          n bytes of plain text (HEAD: Content-Length only);
//                                              under a "nohead" folder, HEAD answers 405.
// The accounts file holds "name password [reason]" a line; a reason refuses that account.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

class SiteServer
{
    static readonly Dictionary<string, string[]> Accounts = new Dictionary<string, string[]>();
    static readonly ConcurrentDictionary<string, string> Sessions = new ConcurrentDictionary<string, string>();

    static void Main(string[] args)
    {
        foreach (string line in File.ReadAllLines(args[1], Encoding.UTF8))
        {
            string[] f = line.Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length >= 2) Accounts[f[0]] = f;
        }
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("site backend on " + listener.LocalEndpoint);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream ns = client.GetStream())
        {
            try
            {
                // The request line and headers, up to the blank line.
                List<byte> head = new List<byte>();
                while (head.Count < 4 || !(head[head.Count - 4] == 13 && head[head.Count - 3] == 10 && head[head.Count - 2] == 13 && head[head.Count - 1] == 10))
                {
                    int b = ns.ReadByte();
                    if (b < 0) return;
                    head.Add((byte)b);
                }
                string[] lines = Encoding.UTF8.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] first = lines[0].Split(' ');
                string method = first[0], target = first[1];
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 1; i < lines.Length; i++)
                {
                    int c = lines[i].IndexOf(':');
                    if (c > 0) headers[lines[i].Substring(0, c).Trim()] = lines[i].Substring(c + 1).Trim();
                }
                byte[] body = new byte[headers.TryGetValue("Content-Length", out string cl) ? int.Parse(cl) : 0];
                for (int read = 0; read < body.Length;)
                {
                    int n = ns.Read(body, read, body.Length - read);
                    if (n <= 0) return;
                    read += n;
                }
                int q = target.IndexOf('?');
                string path = q < 0 ? target : target.Substring(0, q);
                Dictionary<string, string> query = ParseForm(q < 0 ? "" : target.Substring(q + 1));
                Dictionary<string, string> form = ParseForm(Encoding.UTF8.GetString(body));
                headers.TryGetValue("Cookie", out string cookie);
                Answer(ns, method, path, query, form, cookie ?? "");
            }
            catch (IOException) { }
        }
    }

    static void Answer(Stream ns, string method, string path, Dictionary<string, string> query, Dictionary<string, string> form, string cookie)
    {
        query.TryGetValue("a", out string action);
        Match file = Regex.Match(path, @"/files/(\d+)\.bin$");
        if (path.EndsWith("/index.php") && method == "POST" && action != null && action.EndsWith("loginggnggnbiexiang"))
        {
            form.TryGetValue("username", out string name);
            form.TryGetValue("password", out string pwd);
            form.TryGetValue("code", out string code);
            if (string.IsNullOrEmpty(name)) { Page(ns, method, "<div class=\"content\">用户名不能为空</div>"); return; }
            if (!Accounts.TryGetValue(name, out string[] account)) { Page(ns, method, "<div class=\"content\">管理员不存在</div>"); return; }
            if (account[1] != pwd) { Page(ns, method, "<div class=\"content\">密码错误</div>"); return; }
            DateTime now = DateTime.Now;
            if (code != HourCode(now) && code != HourCode(now.AddHours(-1))) { Page(ns, method, "<div class=\"content guery\">验证码已过期</div>"); return; }
            if (account.Length > 2) { Page(ns, method, "<div class=\"content guery\">" + Esc(account[2]) + "</div>"); return; }
            string sid = Guid.NewGuid().ToString("N");
            Sessions[sid] = name;
            Page(ns, method, "<div class=\"content\">登录成功</div>",
                "Set-Cookie: PHPSESSID=" + sid + "; path=/\r\n" +
                "Set-Cookie: admin_username=" + Uri.EscapeDataString(name) + "; expires=" + now.AddDays(1).ToUniversalTime().ToString("r") + "; path=/; HttpOnly\r\n");
        }
        else if (path.EndsWith("/index.php") && action == "public_main")
        {
            Match sid = Regex.Match(cookie, @"PHPSESSID=(\w+)");
            Page(ns, method, sid.Success && Sessions.TryGetValue(sid.Groups[1].Value, out string name)
                ? "<div class=\"content\">欢迎 " + Esc(name) + "</div>" : "<div class=\"content guery\">请先登录</div>");
        }
        else if (path.EndsWith("/echo.php"))
        {
            StringBuilder sb = new StringBuilder("<p>" + method + "</p><p>cookie:" + Esc(cookie) + "</p>");
            foreach (var kv in form) sb.Append("<p>" + Esc(kv.Key + "=" + kv.Value) + "</p>");
            Page(ns, method, sb.ToString());
        }
        else if (file.Success && method == "HEAD" && path.Contains("/nohead/"))
        {
            Send(ns, "405 Method Not Allowed", "text/plain", 0, "");
        }
        else if (file.Success)
        {
            long size = long.Parse(file.Groups[1].Value);
            Send(ns, "200 OK", "application/octet-stream", size, "");
            if (method == "HEAD") return;
            byte[] chunk = new byte[65536];
            for (int i = 0; i < chunk.Length; i++) chunk[i] = (byte)('a' + i % 26);
            for (long left = size; left > 0; left -= chunk.Length) ns.Write(chunk, 0, (int)Math.Min(left, chunk.Length));
        }
        else
        {
            Send(ns, "404 Not Found", "text/plain", 0, "");
        }
    }

    static string Esc(string text) => text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");

    static string HourCode(DateTime t)
    {
        StringBuilder sb = new StringBuilder();
        foreach (byte b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(t.ToString("yyyyMMddHH")))) sb.Append(b.ToString("x2"));
        return sb.ToString();
    }

    static Dictionary<string, string> ParseForm(string text)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
            d[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
        }
        return d;
    }

    /// <summary>
    /// An HTML page of the given body, UTF-8; HEAD gets the headers only.
    /// </summary>
    static void Page(Stream ns, string method, string content, string extraHeaders = "")
    {
        byte[] html = Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>admin</title></head><body>" + content + "</body></html>");
        Send(ns, "200 OK", "text/html; charset=utf-8", html.Length, extraHeaders);
        if (method != "HEAD") ns.Write(html, 0, html.Length);
    }

    static void Send(Stream ns, string status, string type, long length, string extraHeaders)
    {
        byte[] head = Encoding.UTF8.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + length +
            "\r\n" + extraHeaders + "Connection: close\r\n\r\n");
        ns.Write(head, 0, head.Length);
    }
}
