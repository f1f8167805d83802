/*
 * A designer component that handles login, heartbeat and message dispatch for a messaging client
 * built on the shared SocketManager connection. Each instance subscribes to SocketManager's static
 * DataInput and Disconnection events, decodes every framed packet by its command number, and
 * updates its login and online flags. It then raises its own events, marshalling most of them onto
 * ParentForm's UI thread when a form is set. Login connects, stores the credentials and sends a
 * login packet; the reply arrives later as a command 500 message. A one-second Windows Forms
 * timer, switched on through SendHeart, sends a ping once a minute and forces a reconnect and
 * relogin after three consecutive stale checks.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using ZYSocket;
using ZYSocket.ClientA;
using ZYSocket.share;
using mideRix;
using zenmeNix;
using quadaDex;

namespace mivoVio
{
    /// <summary>
    /// 消息传输的网络Socket
    /// </summary>
    public class MsgSocket : System.ComponentModel.Component
    {
        /// <summary>
        /// Port passed to ConnectionTo by Connect; the host comes from SocketManager.ServerIP.
        /// </summary>
        public int ServerPort { get; set; } = 14521;
        /// <summary>
        /// Copies SocketManager.ParentForm at construction time, so that static must be set before
        /// the component is created for events to reach the UI thread.
        /// </summary>
        public MsgSocket()
        {
            InitializeComponent();
            ParentForm = mivoVio.SocketManager.ParentForm;
            mivoVio.SocketManager.DataInput += SocketManager_DataInput;
            mivoVio.SocketManager.Disconnection += client_Disconnection;
        }

        public MsgSocket(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
            ParentForm = mivoVio.SocketManager.ParentForm;
            mivoVio.SocketManager.Disconnection += client_Disconnection;
            mivoVio.SocketManager.DataInput += SocketManager_DataInput;
        }

        ~MsgSocket()
        {
            mivoVio.SocketManager.Disconnection -= client_Disconnection;
            mivoVio.SocketManager.DataInput -= SocketManager_DataInput;
        }
        /// <summary>
        /// Runs on the socket's thread and is not marshalled to ParentForm. It raises
        /// OnDisconnection only while isOnline is true, so repeated disconnect notices are ignored
        /// until a successful login sets the flag again.
        /// </summary>
        private void client_Disconnection(string message)
        {
            if (isOnline == true)
            {
                isLogin = false;
                isOnline = false;
                if (OnDisconnection != null)
                {
                    OnDisconnection(message);
                }
            }
        }

        #region 声明事件
        [Description("在消息到达时激发")]
        public event OnMsgInHandler OnMsgIn;
        [Description("在Message类型的消息到达时激发")]
        public event OnMsgMessageInHandler OnMsgMessageIn;
        [Description("在登陆完成时激发")]
        public event OnLoginResultHandler OnLoginResult;
        [Description("在断开网络连接时激发")]
        public event ExceptionDisconnection OnDisconnection;
        [Description("用户状态改变时激发")]
        public event OnUserStateHandler OnUserStateChange;
        [Description("在添加日志时激发")]
        public event StringHandler OnLogAdd;
        #endregion

        public string UserId = "";
        #region 属性定义
        /// <summary>
        /// Starts false because the designer code never enables timer1; setting it to true starts
        /// the heartbeat checks.
        /// </summary>
        public bool SendHeart { get { return this.timer1.Enabled; } set { this.timer1.Enabled = value; } }

        /// <summary>
        /// Set by a successful login and cleared by a disconnect, a type 2 or type 21 message, or a
        /// heartbeat timeout.
        /// </summary>
        private bool isOnline = false;
        /// <summary>
        /// 已登陆标志
        /// </summary>
        public bool isLogin = false;

        /// <summary>
        /// MD5 of the password; it is sent in the login packet and used as the AES key for the
        /// server's login reply.
        /// </summary>
        private string MD5Pwd = "";
        /// <summary>
        /// Plain password kept so the heartbeat timer can log in again on its own.
        /// </summary>
        private string Pwd = "";

        /// <summary>
        /// Seconds without a command 800 packet before a heartbeat check counts as stale; replaced
        /// on login by the server's pinginterval setting.
        /// </summary>
        private int PingSecond = 180;
        #endregion
        #region 事件
        #region 收到消息后处理
        /// <summary>
        /// Each packet must begin with two 32-bit integers, a length and a command, and that length
        /// must equal ReadBytes.Length; otherwise the packet is dropped silently. OnMsgIn fires for
        /// every accepted packet on the receiving thread, before any command-specific handling.
        /// </summary>
        private void SocketManager_DataInput(byte[] Data)
        {
            try
            {
                var bytes = new ReadBytes(Data);
                int length, cmd;
                if (bytes.ReadInt32(out length) && bytes.ReadInt32(out cmd) && length == bytes.Length)
                {
                    OnMsgIn?.Invoke(this, cmd, bytes);
                    if (cmd == 800)
                    {
                        // A command 800 packet marks the connection as alive for the heartbeat
                        // timer.
                        lastPing = DateTime.Now;
                        PingCount = 0;
                    }
                    if (cmd == 500)
                    {
                        zenmeNix.Message ms;
                        var bs = bytes.ReadObject(out ms);
                        if (bs && ms != null)
                        {
                            if (ms.Type == 1)
                            {
                                isOnline = true;
                                isLogin = true;
                                // For a type 1 reply, the body is AES-decoded with MD5Pwd and read
                                // as settings. The SQL connection text and ping interval are
                                // stored from it, with 180 passed as the ping interval's default.
                                var msg = mideRix.AES.Decode(ms.MessageStr, MD5Pwd);
                                quadaDex.Storage storage = new quadaDex.Storage(msg);
                                storage.SelectNode2("id", "setting");
                                SocketManager.SQLConnStr = storage.GetAttrValue("consql", "");
                                PingSecond = storage.GetAttrValue("pinginterval", 180);
                                // OnLoginResult fires only if the local clsUser.Login also returns
                                // 1. Invoke blocks this receiving thread until the UI handler
                                // returns.
                                if (mivoVio.Users.clsUser.Login(this.UserId, MD5Pwd, true) == 1)
                                {
                                    if (OnLoginResult != null)
                                    {
                                        if (this.ParentForm != null)
                                        {
                                            this.ParentForm.Invoke((Action)(() => { OnLoginResult(this, 1, msg); }));
                                        }
                                        else OnLoginResult(this, 1, msg);
                                    }
                                }
                            }
                            else if (ms.Type == 2)
                            {
                                isOnline = false;
                                isLogin = false;
                                // The exact already-logged-in text maps to -2, and any other
                                // rejection text maps to -1.
                                if (ms.MessageStr == "用户已经登录。")
                                {
                                    if (this.OnLoginResult != null)
                                    {
                                        if (this.ParentForm != null) this.ParentForm.Invoke((Action)(() => { OnLoginResult(this, -2, ms.MessageStr); }));
                                        else OnLoginResult(this, -2, ms.MessageStr);
                                    }
                                }
                                else
                                {
                                    if (this.OnLoginResult != null)
                                    {
                                        if (this.ParentForm != null) this.ParentForm.Invoke((Action)(() => { OnLoginResult(this, -1, ms.MessageStr); }));
                                        else OnLoginResult(this, -1, ms.MessageStr);
                                    }
                                }
                            }
                            else if (ms.Type == 21)
                            {
                                isOnline = false;
                                isLogin = false;
                                // Type 21 clears both flags and asks the client to reconnect,
                                // without raising OnLoginResult.
                                SocketManager.client.ReConnect(true);
                            }
                            // Every command 500 message, whatever its Type, is also raised through
                            // OnMsgMessageIn. It is queued with BeginInvoke, so receiving is not
                            // held up.
                            if (OnMsgMessageIn != null)
                            {
                                if (this.ParentForm != null)
                                {
                                    ParentForm.BeginInvoke((System.Action)(() => { this.OnMsgMessageIn?.Invoke(this, cmd, ms); }));
                                }
                                else OnMsgMessageIn?.Invoke(this, cmd, ms);
                            }
                        }
                    }
                    else if (cmd == 1102)
                    {
                        zenmeNix.UserState us;
                        var bs = bytes.ReadObject(out us);
                        if (bs && us != null)
                        {
                            if (OnUserStateChange != null)
                            {
                                if (this.ParentForm != null)
                                {
                                    // Command 1102 user-state changes are likewise posted
                                    // asynchronously to the UI thread.
                                    this.ParentForm.BeginInvoke(new UserStateCallback(OnUserStateChangeByTheard), new object[] { this, us.UserId, us.OnlineState, us.OnlineStateStr });
                                }
                                else OnUserStateChangeByTheard(this, us.UserId, us.OnlineState, us.OnlineStateStr);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any decoding or handler exception is reported through OnLogAdd on the receiving
                // thread, and the packet is dropped.
                if (OnLogAdd != null) OnLogAdd(this, ex.Message + " 消息接收处理出错");
            }
        }
        #endregion
        #endregion
        #region 连接服务器并进行登陆
        public string VersionStr
        {
            get
            {
                System.Version vsion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return vsion.Major + "." + vsion.Minor + "." + vsion.Build + "." + vsion.Revision;
            }
        }
        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            var b = false;
            // Calls ReConnect(true) on the shared client and clears isLogin before each attempt;
            // the return value reflects only ConnectionTo.
            SocketManager.client.ReConnect(true);
            isLogin = false;
            if (SocketManager.client.ConnectionTo(SocketManager.ServerIP, ServerPort))
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// Time of the last command 800 packet. It starts at DateTime.MinValue, so heartbeat checks
        /// count as stale until one arrives.
        /// </summary>
        private DateTime lastPing;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Count of consecutive stale heartbeat checks; reset by a command 800 packet or by a check
        /// that is not stale.
        /// </summary>
        private int PingCount = 0;
        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="_Pwd"></param>
        /// <param name="force"></param>
        public void Login(string userId, string _Pwd, bool force)
        {
            // Connect's result is ignored and nothing waits for a reply; the outcome arrives later
            // through OnLoginResult from command 500 handling.
            Connect();
            UserId = userId;
            Pwd = _Pwd;
            MD5Pwd = mideRix.MD5Sha1.GetMD5(_Pwd);
            Login login = new Login
            {
                UserName = userId,
                PassWord = mideRix.MD5Sha1.GetMD5(_Pwd),
                forceLogin = force, SoftVer = VersionStr, Ver = SocketManager.MsgVer
            };
            try
            {
                SocketManager.client.SendTo(BufferFormat.FormatFCA(login));
            }
            catch (Exception ex)
            {
                if (OnLogAdd != null) OnLogAdd(this, ex.Message + " 登陆消息发送出错");
            }
        }
        #endregion
        #region 消息发送 , 回调
        public delegate void OnLoginResultHandler(object sender, int result, string msg);
        public delegate void OnMsgInHandler(object sender, int cmd, ReadBytes read);
        public delegate void OnMsgMessageInHandler(object sender, int cmd, zenmeNix.Message read);
        public delegate void OnUserStateHandler(object sender, string userId, int userState, string StateStr);
        public delegate void StringHandler(object sender, string e);
        private delegate void MessageInCallback(object sender, int cmd, zenmeNix.Message ms);
        private delegate void MsgInCallback(object sender, int cmd, ZYSocket.share.ReadBytes read);
        private delegate void UserStateCallback(object sender, string userId, int userState, string StateStr);



        private void OnMsgInByTheard(object sender, int cmd, ReadBytes read)
        {
            OnMsgIn(sender, cmd, read);
        }
        /// <summary>
        /// Raises OnUserStateChange directly; the only caller checks for subscribers first.
        /// </summary>
        private void OnUserStateChangeByTheard(object sender, string userId, int userState, string StateStr)
        {
            OnUserStateChange(sender, userId, userState, StateStr);
        }

        /// <summary>
        /// Serializes any object with FormatFCA and sends it; send errors are only logged through
        /// OnLogAdd.
        /// </summary>
        public void SendToServer(object O)
        {
            try
            {
                SocketManager.client.SendTo(BufferFormat.FormatFCA(O));
            }
            catch (Exception ex)
            {
                OnLogAdd?.Invoke(this, ex.Message + " 消息发送出错");
            }
        }

        /// <summary>
        /// Builds a Message from the arguments; the UserId parameter, not the UserId field, becomes
        /// the sender.
        /// </summary>
        public void SendToServer(int type, string messageStr, string ReceiveUserId, string UserId)
        {
            var ms = new zenmeNix.Message();
            ms.Type = type;
            ms.MessageStr = messageStr;
            ms.ReceiveUserId = ReceiveUserId;
            ms.UserId = UserId;
            try
            {
                SocketManager.client.SendTo(ZYSocket.share.BufferFormat.FormatFCA(ms));
            }
            catch (Exception ex)
            {
                if (OnLogAdd != null) OnLogAdd(this, ex.Message + " 消息发送出错2");
            }
        }

        #endregion


        /// <summary>
        /// 计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!SendHeart) return;
            // With a 1000 ms interval, the body runs once a minute, on the tick whose current
            // second is 22.
            if (DateTime.Now.Second == 22)
            {
                try
                {
                    // Example with PingSecond 180: if the last command 800 packet came 200 seconds
                    // ago, PingCount goes to 1 and a ping is still sent. The third consecutive
                    // stale check reconnects instead of pinging.
                    if (lastPing < DateTime.Now.AddSeconds(-PingSecond))
                    {
                        PingCount += 1;
                        if (PingCount >= 3)
                        {
                            PingCount = 0;
                            isOnline = false;
                            isLogin = false;
                            SocketManager.client.ReConnect(true);
                            using (var work = new System.ComponentModel.BackgroundWorker())
                            {
                                work.DoWork += (a, b) => { System.Threading.Thread.Sleep(4000); };
                                // After reconnecting, a worker waits 4 seconds off the UI thread,
                                // then logs in again with force set to true, using the stored
                                // plain password.
                                work.RunWorkerCompleted += (a, b) => { Login(UserId, Pwd, true); };
                                work.RunWorkerAsync();
                            }
                            // No ping is sent on the minute that triggers the reconnect.
                            return;
                        }
                    }
                    else PingCount = 0;
                    zenmeNix.Ping p = new Ping();
                    p.UserSendTime = DateTime.Now;
                    p.UserId = UserId;
                    // Ping send failures are ignored, and the next minute's check judges the link
                    // again.
                    try { SocketManager.client.SendTo(BufferFormat.FormatFCA(p)); }
                    catch { }
                }
                catch (Exception ex)
                {
                    if (OnLogAdd != null) OnLogAdd(this, ex.Message + " ping出错");
                }
            }
        }

        #region IDisposable 成员
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing these handlers from the static events is needed; otherwise
                // SocketManager keeps this instance reachable and still handling packets after
                // disposal.
                mivoVio.SocketManager.Disconnection -= client_Disconnection;
                mivoVio.SocketManager.DataInput -= SocketManager_DataInput;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
        }
        #endregion
        /// <summary>
        /// When set, login results, Message events and user-state events run on this form's UI
        /// thread.
        /// </summary>
        public Form ParentForm = null;
    }
}
