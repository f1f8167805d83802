using quadaDex;
using quadaDexDb;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Tests share static state (connection texts, the skin, open forms): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Where tests/run.sh started the host servers, and a single UI thread for the forms.
    /// </summary>
    public static class TestEnv
    {
        static string Env(string name, string def) => Environment.GetEnvironmentVariable(name) ?? def;
        public static int SqlPort => int.Parse(Env("TEST_SQL_PORT", "14330"));
        public static int MsgPort => int.Parse(Env("TEST_MSG_PORT", "14521"));
        public static int SitePort => int.Parse(Env("TEST_SITE_PORT", "18080"));
        public static int FtpPort => int.Parse(Env("TEST_FTP_PORT", "2121"));
        public static string FtpUser => Env("TEST_FTP_USER", "tester");
        public static string FtpPwd => Env("TEST_FTP_PWD", "secret");
        /// <summary>
        /// The SQL Server stand-in's connection text.
        /// </summary>
        public static string SqlCon => "Data Source=127.0.0.1," + SqlPort + ";Initial Catalog=qoData;User ID=sa;Password=test;pooling=false";

        /// <summary>
        /// Inserts one row (name, value, ...) through RyQuickSQL; its new id.
        /// </summary>
        public static int Insert(IDbInterface db, string table, params object[] fields)
        {
            var rq = new RyQuickSQL(table);
            for (int i = 0; i < fields.Length; i += 2) rq.AddField((string)fields[i], fields[i + 1]);
            return db.ReadData(rq.GetInsertSQL() + ";select scope_identity()", rq).Tables[0].Rows[0][0].ToInt();
        }

        static Thread uiThread;
        static Control marshal;

        /// <summary>
        /// Runs the action on the one UI thread, whose message loop keeps running between tests.
        /// </summary>
        public static void Ui(Action action)
        {
            lock (typeof(TestEnv))
            {
                if (uiThread == null)
                {
                    var ready = new ManualResetEventSlim();
                    uiThread = new Thread(() =>
                    {
                        marshal = new Control();
                        marshal.CreateControl();
                        _ = marshal.Handle;
                        ready.Set();
                        Application.Run();
                    });
                    uiThread.IsBackground = true;
                    uiThread.SetApartmentState(ApartmentState.STA);
                    uiThread.Start();
                    ready.Wait();
                }
            }
            Exception error = null;
            marshal.Invoke((Action)(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
            }));
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>
        /// On the UI thread: pumps messages until the condition holds or the time runs out.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// A loopback port that nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
