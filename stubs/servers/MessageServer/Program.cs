// Stand-in for the message server that mivoVio.MsgSocket talks to: signs users in against the
// users table of the central database, answers pings, relays messages and tells the others who
// signed in or out. Packets in the ZYSocket stand-in's format, types from zenmeNix.
// Usage: MessageServer <port> <connection text of the central database>
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ZYSocket;
using ZYSocket.share;
using zenmeNix;

namespace MessageServer
{
    class Session
    {
        public Socket Sock;
        public string UserId;
        public void Send(object o)
        {
            try { lock (Sock) Sock.Send(BufferFormat.FormatFCA(o)); }
            catch (Exception ex) { Console.WriteLine("send to " + UserId + ": " + ex.Message); }
        }
    }

    static class Program
    {
        const int PingInterval = 60;
        static string conSql;
        static readonly Dictionary<string, Session> online = new Dictionary<string, Session>();

        static void Main(string[] args)
        {
            conSql = args[1];
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("message server on " + args[0]);
            while (true)
            {
                var s = new Session { Sock = listener.AcceptSocket() };
                new Thread(() => Serve(s)) { IsBackground = true }.Start();
            }
        }

        static void Serve(Session s)
        {
            var packets = new BuffList(400000);
            var buf = new byte[8192];
            try
            {
                int n;
                while ((n = s.Sock.Receive(buf)) > 0)
                {
                    if (packets.InsertByteArray(buf.Take(n).ToArray(), 4, out var list))
                        foreach (var p in list) Handle(s, new ReadBytes(p));
                }
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
            s.Sock.Close();
            SignOut(s);
        }

        static int Cmd<T>() => ((FormatClassAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(FormatClassAttribute))).Cmd;

        static void Handle(Session s, ReadBytes r)
        {
            r.ReadInt32(out _);
            r.ReadInt32(out int cmd);
            if (cmd == Cmd<Login>() && r.ReadObject(out Login login)) SignIn(s, login);
            else if (cmd == Cmd<Ping>() && r.ReadObject(out Ping ping)) s.Send(ping);
            else if (cmd == Cmd<Message>() && s.UserId != null && r.ReadObject(out Message m))
            {
                Console.WriteLine("message " + m.UserId + " -> " + m.ReceiveUserId);
                foreach (var to in Others(s))
                    if (string.IsNullOrEmpty(m.ReceiveUserId) || to.UserId == m.ReceiveUserId) to.Send(m);
            }
        }

        static List<Session> Others(Session s)
        {
            lock (online) return online.Values.Where(o => o != s).ToList();
        }

        static void SignIn(Session s, Login login)
        {
            Console.WriteLine("login " + login.UserName);
            if (!PasswordOk(login.UserName, login.PassWord))
            {
                s.Send(new Message { Type = 2, MessageStr = "用户名或密码错误。" });
                return;
            }
            Session old;
            lock (online)
            {
                online.TryGetValue(login.UserName, out old);
                if (old != null && !login.forceLogin)
                {
                    s.Send(new Message { Type = 2, MessageStr = "用户已经登录。" });
                    return;
                }
                s.UserId = login.UserName;
                online[login.UserName] = s;
            }
            if (old != null)
            {
                old.UserId = null; // 被挤下线: the client drops this connection itself
                old.Send(new Message { Type = 21, MessageStr = "用户在别处登录。" });
            }
            var setting = new XElement("setting", new XElement("item", new XAttribute("id", "setting"),
                new XAttribute("consql", conSql), new XAttribute("pinginterval", PingInterval)));
            s.Send(new Message { Type = 1, MessageStr = Encode(setting.ToString(), login.PassWord) });
            foreach (var o in Others(s)) o.Send(new UserState { UserId = login.UserName, OnlineState = 1, OnlineStateStr = "在线" });
        }

        static void SignOut(Session s)
        {
            string user = s.UserId;
            lock (online)
            {
                if (user == null || !online.TryGetValue(user, out var cur) || cur != s) return;
                online.Remove(user);
            }
            Console.WriteLine("logout " + user);
            foreach (var o in Others(s)) o.Send(new UserState { UserId = user, OnlineState = 0, OnlineStateStr = "离线" });
        }

        /// <summary>
        /// pwd holds the password's MD5, as the client sends it.
        /// </summary>
        static bool PasswordOk(string userId, string pwd)
        {
            using (var con = new SqlConnection(conSql))
            using (var cmd = new SqlCommand("select count(*) from users where userId=@userId and pwd=@pwd", con))
            {
                cmd.Parameters.AddWithValue("@userId", userId ?? "");
                cmd.Parameters.AddWithValue("@pwd", pwd ?? "");
                con.Open();
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// What mideRix.AES.Decode reads: base64 of IV + AES-CBC bytes, key = SHA-256 of the key text.
        /// </summary>
        static string Encode(string text, string key)
        {
            using (var aes = Aes.Create())
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                aes.GenerateIV();
                using (var enc = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(text);
                    return Convert.ToBase64String(aes.IV.Concat(enc.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
                }
            }
        }
    }
}
