using System;
using System.Runtime.InteropServices;

namespace MyDb
{
    /// <summary>
    /// 窗口消息(仅Windows下可用): sends a text to another window as WM_COPYDATA, the way
    /// galleDex.ProcessMsg does; the receiver reads it with ProcessMsg.GetMsg.
    /// </summary>
    public static class CalviLia
    {
        const int WM_COPYDATA = 0x4A;

        struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// 发送消息: wParam is the sending window, dwData the message id (msg), lpData the text.
        /// Returns the receiver's answer.
        /// </summary>
        public static int SendMsg(IntPtr from, IntPtr to, int msg, string text)
        {
            text ??= "";
            COPYDATASTRUCT cd;
            cd.dwData = (IntPtr)msg;
            cd.lpData = text;
            // the terminating null that LPStr marshalling appends is counted too
            cd.cData = System.Text.Encoding.Default.GetBytes(text).Length + 1;
            return SendMessage(to, WM_COPYDATA, from, ref cd);
        }
    }
}
