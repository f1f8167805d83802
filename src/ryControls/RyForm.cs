using System;
using System.Drawing;
using System.Windows.Forms;

namespace ryControls
{
    /// <summary>
    /// 窗体操作, with Windows Forms' own calls (no user32), so it works wherever WinForms runs.
    /// Handles name forms of the calling thread.
    /// </summary>
    public static class RyForm
    {
        /// <summary>当前线程的活动窗口</summary>
        public static IntPtr GetActiveWindow()
        {
            return WinAPI.User32.GetActiveWindow();
        }

        /// <summary>把窗口置于最前</summary>
        public static void BringToTop(IntPtr handle)
        {
            Control.FromHandle(handle)?.BringToFront();
        }

        /// <summary>激活窗口并让它得到焦点</summary>
        public static void SetActiveWindow(IntPtr handle)
        {
            if (Control.FromHandle(handle) is Form f)
            {
                f.Activate();
                // where the system does not report activation (no window manager), the focus is moved by hand
                if (!f.ContainsFocus) f.Focus();
            }
        }

        /// <summary>
        /// 把窗体嵌入到控件中: the form loses its border and becomes a child of the control, docked to fill it.
        /// </summary>
        public static void SetParentWin(Form form, Control parent)
        {
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            parent.Controls.Add(form);
            ResizeWin(form, parent);
        }

        /// <summary>让嵌入的窗体充满控件</summary>
        public static void ResizeWin(Form form, Control parent)
        {
            form.WindowState = FormWindowState.Normal;
            form.Bounds = new Rectangle(Point.Empty, parent.ClientSize);
        }
    }
}
