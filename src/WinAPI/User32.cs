using System;
using System.Windows.Forms;

namespace WinAPI
{
    /// <summary>
    /// The window queries the library needs, answered by Windows Forms itself (user32.dll does not
    /// load under Mono). They look at the forms of the calling thread.
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// 当前线程的活动窗口: the active form, or the top-level form holding the keyboard focus where the
        /// system reports no activation; IntPtr.Zero when none.
        /// </summary>
        public static IntPtr GetActiveWindow()
        {
            var act = Form.ActiveForm;
            if (act != null && !act.InvokeRequired) return act.Handle;
            var forms = Application.OpenForms;
            for (int i = 0; i < forms.Count; i++)
            {
                var f = forms[i];
                if (!f.InvokeRequired && f.TopLevel && f.IsHandleCreated && f.ContainsFocus) return f.Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// 父窗口: a child control's parent, or a top-level form's owner; IntPtr.Zero when none.
        /// </summary>
        public static IntPtr GetParent(IntPtr handle)
        {
            var c = Control.FromHandle(handle);
            if (c == null) return IntPtr.Zero;
            Control p = c is Form f && f.TopLevel ? f.Owner : c.Parent;
            return p == null ? IntPtr.Zero : p.Handle;
        }
    }
}
