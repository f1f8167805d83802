// Stand-in for the ZYSocket client library (ZYSocket.ClientA): one TCP connection that raises
// DataOn for each block of bytes it receives and Disconnection when the connection ends.
using System;
using System.Net.Sockets;
using System.Threading;

namespace ZYSocket.ClientA
{
    public delegate void DataOn(byte[] data);
    public delegate void ExceptionDisconnection(string message);

    public class SocketClient
    {
        public event DataOn DataOn;
        public event ExceptionDisconnection Disconnection;
        Socket sock;

        /// <summary>
        /// Connects and starts receiving; false when the server can't be reached.
        /// </summary>
        public bool ConnectionTo(string host, int port)
        {
            var tcp = new TcpClient();
            try { tcp.Connect(host, port); }
            catch (SocketException) { tcp.Close(); return false; }
            var s = tcp.Client;
            lock (this) sock = s;
            new Thread(() => Receive(s)) { IsBackground = true }.Start();
            return true;
        }

        void Receive(Socket s)
        {
            var buf = new byte[8192];
            string why = "与服务器的连接已断开";
            try
            {
                int n;
                while ((n = s.Receive(buf)) > 0)
                {
                    var data = new byte[n];
                    Buffer.BlockCopy(buf, 0, data, 0, n);
                    DataOn?.Invoke(data);
                }
            }
            catch (Exception ex) { why = ex.Message; }
            lock (this)
            {
                if (sock != s) return; // dropped by ReConnect
                sock = null;
            }
            s.Close();
            Disconnection?.Invoke(why);
        }

        public void SendTo(byte[] data)
        {
            var s = sock ?? throw new SocketException((int)SocketError.NotConnected);
            lock (s) s.Send(data);
        }

        /// <summary>
        /// Drops the current connection so that ConnectionTo can make a new one;
        /// silent: no Disconnection for the dropped one.
        /// </summary>
        public void ReConnect(bool silent)
        {
            Socket s;
            lock (this) { s = sock; sock = null; }
            if (s == null) return;
            s.Close();
            if (!silent) Disconnection?.Invoke("连接已重置");
        }
    }
}
