using System;
using System.Runtime.InteropServices;

namespace QuickMsg
{
    /// <summary>
    /// Windows消息(仅Windows下可用)
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// 向指定窗口发送消息，等待其处理完返回
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    }
}
