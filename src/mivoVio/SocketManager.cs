/*
 * Holds the process-wide socket client and packet buffer as static state shared by every
 * MsgSocket. Raw chunks from the client are fed into BuffList, and each complete packet it returns
 * is raised through DataInput. Disconnect notices pass through Disconnection unchanged.
 */
using System;
using System.Collections.Generic;
using ZYSocket;
using ZYSocket.ClientA;
using ZYSocket.share;
using mideRix;
using System.Windows.Forms;

namespace mivoVio
{
    /// <summary>
    /// SocketManager消息服务管理类
    /// </summary>
    public static class SocketManager
    {
        public static event ZYSocket.ClientA.DataOn DataInput;
        public static event ZYSocket.ClientA.ExceptionDisconnection Disconnection;
        /// <summary>
        /// 服务器端的IP/域名
        /// </summary>
        public static string ServerIP { get; set; } = "192.168.1.191";
        /// <summary>
        /// Read by MsgSocket constructors, so it must be set before those components are created.
        /// </summary>
        public static Form ParentForm = null;
        /// <summary>
        /// 数据包字节缓存管理器
        /// </summary>
        public static BuffList BuffListManger { get; set; }
        /// <summary>
        /// 单一链接客户端
        /// </summary>
        public static SocketClient client { get; set; }
        /// <summary>
        /// 消息版本
        /// </summary>
        public static int MsgVer = 5;

        /// <summary>
        /// Filled in by MsgSocket from the server's login reply.
        /// </summary>
        public static string SQLConnStr = "";
        /// <summary>
        /// Runs once, on first use of the class, so one client and one buffer serve the whole
        /// process and the handlers are attached exactly once.
        /// </summary>
        static SocketManager()
        {
            BuffListManger = new BuffList(400000);
            client = new SocketClient();
            client.DataOn += client_DataOn;
            client.Disconnection += client_Disconnection;
        }
        /// <summary>
        /// 发送字符消息到指定用户或者全局
        /// </summary>
        /// <param name="MessageStr">字符串消息</param>
        /// <param name="ReceiveUserId">用户ID.如果指定的是系统特殊用户行为分组,则消息流程按照不同的分组进行流程处理.不会显示在管理员的对话窗口.</param>
        public static void SendMsg(int Type, string MessageStr, string ReceiveUserId = "")
        {
            // Every error is swallowed, so a failed send is silent.
            try
            {
                zenmeNix.Message ms = new zenmeNix.Message();
                ms.MessageStr = MessageStr;
                ms.ReceiveUserId = ReceiveUserId;
                ms.Type = Type;
                ms.UserId = galleDex.Static_Config.MyAuthPrivate.UserId;
                client.SendTo(ZYSocket.share.BufferFormat.FormatFCA(ms));
            }
            catch
            {
            }
        }
        private static void client_Disconnection(string message)
        {
            if (Disconnection != null) Disconnection(message);
        }

        /// <summary>
        /// 接收到数据包事件
        /// </summary>
        /// <param name="Data"></param>
        private static void client_DataOn(byte[] Data)
        {
            try
            {
                List<byte[]> bts;
                // Packets are raised only when InsertByteArray returns true. Each array in bts
                // goes to DataInput in order, on the client's receive thread. An exception,
                // including one thrown by a subscriber, is swallowed, and the rest of that batch
                // is skipped.
                if (BuffListManger.InsertByteArray(Data, 4, out bts))
                {
                    if (DataInput != null)
                    {
                        foreach (byte[] b in bts)
                        {
                            DataInput(b);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
