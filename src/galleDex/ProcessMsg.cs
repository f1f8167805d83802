/*
 * Passes strings to other processes' windows through WM_COPYDATA. The receiving process publishes
 * its window handle as an Int64 in a named shared-memory block. Senders read that handle and send
 * a COPYDATASTRUCT synchronously. GetMsg unpacks the same structure on the receiving side.
 * OpenToolByPaiban starts the helper executable when no handle is available, then polls shared
 * memory on a separate thread until it can deliver the request.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using QuickMsg;
using quadaDex;
using ryControls;

namespace galleDex
{
    public class ProcessMsg
    {
        /// <summary>
        /// Field order must match the native COPYDATASTRUCT: dwData, then cbData, then lpData.
        /// lpData is marshalled as a null-terminated ANSI string.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        [DllImport("User32.dll")]
        private static extern int PostMessage(IntPtr hwnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        public static void SendMsg(IntPtr handle, long wParam, string str)
        {
            // The length comes from the Encoding.Default byte count plus one for the terminating
            // null. For example, "abc" gives cData 4.
            byte[] sarr = System.Text.Encoding.Default.GetBytes(str);
            int len = sarr.Length;
            COPYDATASTRUCT cd;
            cd.dwData = (IntPtr)100;//可能是定义消息的类别
            cd.lpData = str;//注意传入的方式，传入sBuffer是不行的
            cd.cData = len + 1;//注意 这里的大小要多传一个，实际发现要不然传过去的信息会少一个字节
            // SendMessage blocks until the receiving window procedure returns. The return value is
            // ignored, so a missing or closed window goes unnoticed.
            SendMessage(handle, WM_COPYDATA, (IntPtr)wParam, ref cd);//发送消息
        }

        /// <summary>
        /// Windows refuses to post WM_COPYDATA (its struct and string are only marshalled for the
        /// length of the call), so the message is sent: it returns once the receiver has read it.
        /// </summary>
        public static void PostMsg(IntPtr handle, long wParam, string str)
        {
            byte[] sarr = System.Text.Encoding.Default.GetBytes(str);
            int len = sarr.Length;
            COPYDATASTRUCT cd;
            cd.dwData = (IntPtr)100;//可能是定义消息的类别
            cd.lpData = str;
            cd.cData = len + 1;
            SendMessage(handle, WM_COPYDATA, (IntPtr)wParam, ref cd);
        }

        /// <summary>
        /// 发送信息到调度中心
        /// </summary>
        /// <param name="str"></param>
        public static void SendMsgToryProcess(string str)
        {
            // A null read means no handle was published under that name, and nothing is sent.
            Object o = RyMemoryShare.ReadFromMemory(1024, typeof(Int64), "mivoVio1");
            if (o != null)
            {
                SendMsg((IntPtr)(o.ToInt64()), 0, str);
            }
        }

        /// <summary>
        /// 发送信息到指定的内存映射区
        /// </summary>
        /// <param name="MemoryId"></param>
        /// <param name="str"></param>
        public static void SendMsg(string MemoryId, long wParam, string str)
        {
            // A null or empty memory id returns silently without touching shared memory.
            if (MemoryId == null || MemoryId.Length == 0) return;
            Object o = RyMemoryShare.ReadFromMemory(1024, typeof(Int64), MemoryId);
            if (o != null)
            {
                SendMsg((IntPtr)(o.ToInt64()), wParam, str);
            }
        }

        /// <summary>
        /// Use this only on WM_COPYDATA messages. The sender's data is valid only while the handler
        /// runs, so the string is copied out here.
        /// </summary>
        public static string GetMsg(Message m)
        {
            COPYDATASTRUCT cd = new COPYDATASTRUCT();
            cd = (COPYDATASTRUCT)(m.GetLParam(cd.GetType()));
            return cd.lpData;
        }

        #region "猜你想到"窗口

        delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);
        private readonly string msgText = "";
        private readonly int _wParam = 0;

        public static void OpenToolByPaiban(string name)
        {
            OpenToolByPaiban(name, "");
        }
        /// <summary>
        /// There are three paths. If no process is running, the executable is started with "q". If
        /// it is running and its handle is published, a JSON object with name and param is sent
        /// with wParam 1001 and the method returns. If it is running but no handle is published,
        /// the executable is run again. Both start paths then fall through to polling.
        /// </summary>
        public static void OpenToolByPaiban(string name, string param)
        {
            Process[] ryPaiban = System.Diagnostics.Process.GetProcessesByName("ryPaiban_Win");
            if (ryPaiban.Length < 1)
            {
                RyFiles.RunFile(Application.StartupPath + "\\ryPaiban_Win.exe", "q");
            }
            else
            {
                Object o = RyMemoryShare.ReadFromMemory(1024, typeof(Int64), "RyPaibanCenter");
                if (o != null)
                {
                    Json rj = new Json();
                    rj.Add("name", name);
                    rj.Add("param", param);
                    SendMsg((IntPtr)(o.ToInt64()), 1001, rj.Text);
                    return;
                }
                RyFiles.RunFile(Application.StartupPath + "\\ryPaiban_Win.exe", "q");
            }
            // The thread polls at most 10 times, 500 ms apart, which is about 5 seconds. It sends
            // once, as soon as a positive handle appears. If none appears in time, the request is
            // dropped silently.
            Thread t = new Thread(
            () =>
            {
                int ii = 0;
                while (ii < 10)
                {
                    ii++;
                    long RyPaibanCenter = RyMemoryShare.ReadFromMemory("RyPaibanCenter", 0);
                    if (RyPaibanCenter > 0)
                    {
                        Json rj = new Json();
                        rj.Add("name", name);
                        rj.Add("param", param);
                        SendMsg((IntPtr)RyPaibanCenter, 1001, rj.Text);
                        break;
                    }
                    Thread.Sleep(500);
                }
            }
            );
            t.Start();
        }
        public static void ShowPaibanUI()
        {
            Object o = RyMemoryShare.ReadFromMemory(1024, typeof(Int64), "RyPaiban");
            if (o != null)
            {
                // The cast (long)o unboxes the object, so the shared block must hold a boxed
                // Int64. This message uses the "RyPaiban" handle, not "RyPaibanCenter".
                Win32.SendMessage(new IntPtr((long)o), 17189, 100, 100);
            }
        }
        public static void ClosePaibanUI()
        {
            long RyPaibanCenter = RyMemoryShare.ReadFromMemory("RyPaibanCenter", 0);
            if (RyPaibanCenter > 0)
            {
                // wParam 1002 with an empty string, so cData is 1 and only the terminating null is
                // sent.
                SendMsg((IntPtr)RyPaibanCenter, 1002, "");
            }
        }

        /// <summary>
        /// 获取进程主窗口句柄
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        private bool EnumWindowsProc(IntPtr hwnd, uint lParam)
        {
            uint pid = 0;

            //获取顶层窗口
            if (GetParent(hwnd) != IntPtr.Zero)
                return true;

            //获取窗口对应进程ID
            GetWindowThreadProcessId(hwnd, ref pid);

            //判断是否是指定进程
            if (pid == lParam)
            {
                SendMsg(hwnd, _wParam, msgText);
            }
            return true;
        }


        /// <summary>
        /// This is the standard WM_COPYDATA message id, 0x4A.
        /// </summary>
        const int WM_COPYDATA = 74;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);
        #endregion
    }
}
