/*
 * Exercises the MsgSocket message client against the server on TestEnv.MsgPort: login answers,
 * messages in both directions, user-state notices, heartbeat and disconnection. It also covers the
 * packet framing in BuffList and the AES-encrypted login answer read straight off a raw socket.
 * MsgClient records every event as a text line in a locked log, and tests poll that log through
 * Wait by line prefix. Two clients live in static fields: a in this domain and b in a peer domain
 * reached by remoting. Both are created once, and SignInBoth logs both in again at the start of
 * every test, so tests share the pair and the msgA..msgC rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using mivoVio;
using Xunit;
using ZYSocket.ClientA;
using ZYSocket.share;

namespace Tests
{
    /// <summary>
    /// A message client as a program has one: a MsgSocket noting what it receives. SocketManager holds
    /// one connection a process, so the second client lives in an AppDomain of its own.
    /// </summary>
    public class MsgClient : MarshalByRefObject
    {
        public readonly MsgSocket Socket;
        /// <summary>
        /// Every read and write locks the list, since Wait polls it from the test thread while
        /// event handlers add to it.
        /// </summary>
        readonly List<string> log = new List<string>();

        public MsgClient()
        {
            // ServerIP is static in SocketManager, so each AppDomain's client sets its own copy.
            SocketManager.ServerIP = "127.0.0.1";
            Socket = new MsgSocket { ServerPort = TestEnv.MsgPort };
            // Each event becomes a line with a fixed prefix that Wait searches for, such as "login
            // 1", "in 500", "msg 10 msgA>msgB text", "state msgA 0 ..." or "disconnected".
            Socket.OnLoginResult += (s, r, m) => Note("login " + r);
            Socket.OnMsgIn += (s, cmd, r) => Note("in " + cmd);
            Socket.OnMsgMessageIn += (s, cmd, m) => Note($"msg {m.Type} {m.UserId}>{m.ReceiveUserId} {m.MessageStr}");
            Socket.OnUserStateChange += (s, u, st, text) => Note($"state {u} {st} {text}");
            Socket.OnDisconnection += m => Note("disconnected");
        }

        void Note(string entry) { lock (log) log.Add(entry); }
        public void Clear() { lock (log) log.Clear(); }

        /// <summary>
        /// The first entry starting with prefix, waiting up to 5 s; null when none came.
        /// </summary>
        public string Wait(string prefix)
        {
            // 250 checks with a 20 ms sleep after each failed one gives about 5 s. The earliest
            // matching line in the log wins, which is why callers clear the log first.
            for (int i = 0; i < 250; i++, Thread.Sleep(20))
                lock (log) { var e = log.FirstOrDefault(x => x.StartsWith(prefix)); if (e != null) return e; }
            return null;
        }

        public int Login(string user, string pwd, bool force)
        {
            // Clearing first stops an answer from an earlier login from being taken for this one.
            Clear();
            Socket.Login(user, pwd, force);
            // Substring(6) skips "login " and leaves the result code. With no answer in 5 s, Wait
            // returns null and Substring throws, which fails the test.
            return int.Parse(Wait("login ").Substring(6));
        }

        public void Send(int type, string text, string to, string from) => Socket.SendToServer(type, text, to, from);
        public void Drop() => SocketManager.client.ReConnect(true);
    }

    public class MessageTests
    {
        /// <summary>
        /// Static fields, because xUnit makes a new MessageTests instance per test, while the
        /// connections and the peer domain must outlive each test.
        /// </summary>
        static MsgClient a, b;
        static readonly string ExeDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// msgA (this domain) and msgB (the peer domain) signed in; msgA..msgC put in the users table.
        /// </summary>
        static void SignInBoth()
        {
            // The database rows, the local client and the peer domain are set up only on the first
            // call.
            if (a == null)
            {
                var db = new quadaDexDb.SqlDataProvider();
                Assert.Equal(quadaDexDb.RESULT_PARA.CONN_OK, db.ConnDb(TestEnv.SqlCon));
                // Removes every user whose id begins with "msg", so inserts for msgA..msgC start
                // clean.
                db.ExecuteNonQuery("delete from users where userId like 'msg%'");
                foreach (var u in new[] { "A", "B", "C" })
                    Assert.True(TestEnv.Insert(db, "users", "userId", "msg" + u, "pwd", mideRix.MD5Sha1.GetMD5("p" + u)) > 0);
                db.Free();
                a = new MsgClient();
                // The peer domain reuses this domain's setup, so it loads the same assemblies.
                // Calls on b run inside it, against its own SocketManager statics.
                var peer = AppDomain.CreateDomain("peer", null, AppDomain.CurrentDomain.SetupInformation);
                b = (MsgClient)peer.CreateInstanceAndUnwrap(typeof(MsgClient).Assembly.FullName, typeof(MsgClient).FullName);
            }
            // force is true, because a non-forced login of a user already signed in answers -2, as
            // the next test shows.
            Assert.Equal(1, a.Login("msgA", "pA", true));
            Assert.Equal(1, b.Login("msgB", "pB", true));
            // Clearing leaves only the events this test causes for its own Waits.
            a.Clear();
            b.Clear();
        }

        [Fact]
        public void Login_AnswersByPasswordAndSignedInState()
        {
            SignInBoth();
            // SQLConnStr is set from the login answer, whose setting item carries the SQL
            // connection string, as the AesDecode test reads.
            Assert.Equal(TestEnv.SqlCon, SocketManager.SQLConnStr);
            Assert.True(a.Socket.isLogin);
            // Answers expected by the tests: -1 for a wrong password, -2 for a non-forced login of
            // msgA while a holds it, and 1 for a correct login.
            Assert.Equal(-1, b.Login("msgB", "wrong", false));
            Assert.Equal(-2, b.Login("msgA", "pA", false));
            Assert.Equal(1, b.Login("msgB", "pB", false));
        }

        [Fact]
        public void Send_BothFormsAndSendMsg_ReachTheOtherClient()
        {
            SignInBoth();
            // Both the line break and the non-ASCII text must arrive unchanged. Besides the msg
            // line, b also logs the raw command 500 for the same message.
            a.Send(10, "你好\r\n第二行", "msgB", "msgA");
            Assert.NotNull(b.Wait("msg 10 msgA>msgB 你好\r\n第二行"));
            Assert.NotNull(b.Wait("in 500"));
            a.Socket.SendToServer(new zenmeNix.Message { Type = 11, MessageStr = "obj", ReceiveUserId = "msgB", UserId = "msgA" });
            Assert.NotNull(b.Wait("msg 11 msgA>msgB obj"));
            // SendMsg is called on this domain's SocketManager with no recipient. Only the end of
            // b's line is checked, so sender and target are left open.
            SocketManager.SendMsg(12, "to all");
            Assert.EndsWith("> to all", b.Wait("msg 12 "));
            b.Send(13, "back", "msgA", "msgB");
            Assert.NotNull(a.Wait("msg 13 msgB>msgA back"));
        }

        [Fact]
        public void DisposedSocketHearsNothing_RefusalReachesTheFormThread()
        {
            SignInBoth();
            // This socket never logs in and is disposed at once. After b's message reaches a and
            // 200 ms more pass, its handler must still not have run.
            var gone = new MsgSocket();
            int heard = 0;
            gone.OnMsgIn += (s, cmd, r) => heard++;
            gone.Dispose();
            b.Send(14, "x", "msgA", "msgB");
            Assert.NotNull(a.Wait("msg 14 "));
            Thread.Sleep(200);
            Assert.Equal(0, heard);

            System.Windows.Forms.Form form = null;
            // Reading Handle creates the window on the UI thread, so InvokeRequired on it means
            // something.
            TestEnv.Ui(() => { form = new System.Windows.Forms.Form(); _ = form.Handle; });
            bool? onFormThread = null;
            // Records whether the handler runs on the form's thread once ParentForm is set.
            MsgSocket.OnLoginResultHandler seen = (s, r, m) => onFormThread = !form.InvokeRequired;
            a.Socket.ParentForm = form;
            a.Socket.OnLoginResult += seen;
            try
            {
                // A wrong password is refused with -1 even when force is true.
                Assert.Equal(-1, a.Login("msgA", "wrong", true));
                Assert.True(onFormThread);
            }
            finally
            {
                // Detached and reset in finally, so the shared client a behaves as before in later
                // tests.
                a.Socket.OnLoginResult -= seen;
                a.Socket.ParentForm = null;
                TestEnv.Ui(() => form.Dispose());
            }
        }

        [Fact]
        public void UserState_SignOutAndInReachTheOthers()
        {
            SignInBoth();
            // When a drops its connection, b is expected to get a state line for msgA with 0, and
            // later one with 1 after a logs in again.
            a.Drop();
            Assert.NotNull(b.Wait("state msgA 0 离线"));
            Assert.Equal(1, a.Login("msgA", "pA", false));
            Assert.NotNull(b.Wait("state msgA 1 在线"));
        }

        [Fact]
        public void Heartbeat_PingAnswerResetsMissedCount()
        {
            SignInBoth();
            TestEnv.Ui(() => a.Socket.SendHeart = true);
            // PingCount is a private counter, reached by reflection. It is set to 2 so that a drop
            // to 0 after the ping's answer (command 800) shows the reset.
            var count = typeof(MsgSocket).GetField("PingCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            count.SetValue(a.Socket, 2);
            try
            {
                a.Socket.SendToServer(new zenmeNix.Ping { UserId = "msgA", UserSendTime = DateTime.Now });
                Assert.NotNull(a.Wait("in 800"));
                Assert.Equal(0, count.GetValue(a.Socket));
            }
            finally { TestEnv.Ui(() => a.Socket.SendHeart = false); }
        }

        [Fact]
        public void Disconnection_WhenServerGoesAway()
        {
            SignInBoth();
            // A separate server process on a free port, so killing it leaves the shared server
            // running. The port and SQL string are passed as arguments.
            int port = TestEnv.FreePort();
            var server = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(ExeDir, "../msgserver/MessageServer.exe")}\" {port} \"{TestEnv.SqlCon}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // Tries to connect every 100 ms for up to 10 s, stopping at the first connection
                // the server accepts.
                for (int i = 0; i < 100; i++, Thread.Sleep(100))
                    try { new TcpClient("127.0.0.1", port).Close(); break; } catch (SocketException) { }
                a.Socket.ServerPort = port;
                Assert.Equal(1, a.Login("msgA", "pA", true));
                server.Kill();
                Assert.NotNull(a.Wait("disconnected"));
                Assert.False(a.Socket.isLogin);
            }
            finally
            {
                // Restores the port so later tests' SignInBoth reach the main server, and kills
                // the process if it is still running.
                a.Socket.ServerPort = TestEnv.MsgPort;
                if (!server.HasExited) server.Kill();
            }
        }

        /// <summary>
        /// Per the reads in the next test, a framed packet starts with its total length and then
        /// the command 500 for a Message, each as Int32.
        /// </summary>
        static byte[] Packet(string text) => BufferFormat.FormatFCA(new zenmeNix.Message { Type = 3, MessageStr = text });

        [Fact]
        public void BuffList_JoinsSplitPacketsAndSplitsJoinedOnes()
        {
            var list = new BuffList(4096);
            var p1 = Packet("一");
            // The first chunk of 3 bytes is even shorter than a 4-byte Int32. Insert returns false
            // until the last chunk completes the packet, then hands back exactly p1.
            Assert.False(list.InsertByteArray(p1.Take(3).ToArray(), 4, out var got));
            Assert.False(list.InsertByteArray(p1.Skip(3).Take(10).ToArray(), 4, out got));
            Assert.True(list.InsertByteArray(p1.Skip(13).ToArray(), 4, out got));
            Assert.Equal(p1, Assert.Single(got));

            var p2 = Packet("二");
            var p3 = Packet("三");
            // p1 and p2 whole plus 9 bytes of p3 give back p1 and p2. The 9 bytes wait in the list
            // until the rest of p3 arrives.
            Assert.True(list.InsertByteArray(p1.Concat(p2).Concat(p3.Take(9)).ToArray(), 4, out got));
            Assert.Equal(new[] { p1, p2 }, got);
            Assert.True(list.InsertByteArray(p3.Skip(9).ToArray(), 4, out got));
            var read = new ReadBytes(Assert.Single(got));
            // & is used instead of && so both reads always run.
            Assert.True(read.ReadInt32(out int length) & read.ReadInt32(out int cmd));
            Assert.Equal((read.Length, 500), (length, cmd));
            Assert.True(read.ReadObject(out zenmeNix.Message m));
            Assert.Equal("三", m.MessageStr);
        }

        [Fact]
        public void AesDecode_ReadsTheServersLoginAnswer()
        {
            SignInBoth();
            // A raw SocketClient, not MsgSocket, so the bytes of the server's login answer are
            // seen before any decoding.
            var raw = new SocketClient();
            var list = new BuffList(400000);
            var answers = new List<byte[]>();
            // answers is locked because DataOn can run on another thread while the test reads the
            // count.
            raw.DataOn += data => { if (list.InsertByteArray(data, 4, out var got)) lock (answers) answers.AddRange(got); };
            Assert.True(raw.ConnectionTo("127.0.0.1", TestEnv.MsgPort));
            string md5 = mideRix.MD5Sha1.GetMD5("pC");
            // Confirms GetMD5 gives the standard MD5 as uppercase hex, since that string is both
            // the password sent and the AES key below.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", mideRix.MD5Sha1.GetMD5("abc"));
            raw.SendTo(BufferFormat.FormatFCA(new zenmeNix.Login { UserName = "msgC", PassWord = md5 }));
            for (int i = 0; i < 250 && answers.Count == 0; i++) Thread.Sleep(20);
            raw.ReConnect(true);
            var read = new ReadBytes(answers[0]);
            // The first answer must be a Message under command 500 with Type 1, the same success
            // code Login returns.
            Assert.True(read.ReadInt32(out _) & read.ReadInt32(out int cmd) & read.ReadObject(out zenmeNix.Message m));
            Assert.Equal((500, 1), (cmd, m.Type));
            // MessageStr is AES-decoded with the MD5 string as key into XML. The element with
            // id="setting" must carry the SQL string and a positive ping interval.
            var item = XElement.Parse(mideRix.AES.Decode(m.MessageStr, md5)).DescendantsAndSelf().First(e => (string)e.Attribute("id") == "setting");
            Assert.Equal(TestEnv.SqlCon, (string)item.Attribute("consql"));
            Assert.True((int)item.Attribute("pinginterval") > 0);
        }
    }
}
