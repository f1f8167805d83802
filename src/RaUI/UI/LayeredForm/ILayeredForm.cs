using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaUI.UI.LayeredForm
{
    /// <summary>
    /// 层叠窗体: a form shown as a drop-down under a control (Layered, then Show). While MessageClose
    /// is on it closes itself once it loses the focus: when another window becomes active, or when
    /// a mouse button is pressed in another window of the program (seen through a message filter,
    /// since not every system reports activation).
    /// </summary>
    public class ILayeredForm : Form, IMessageFilter
    {
        const int WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204, WM_MBUTTONDOWN = 0x207;
        const int WM_NCLBUTTONDOWN = 0xA1, WM_NCRBUTTONDOWN = 0xA4;
        bool filtering, closing;

        /// <summary>显示时是否获取焦点</summary>
        public virtual bool UFocus { get; set; } = true;
        /// <summary>失去焦点时是否自动关闭</summary>
        public virtual bool MessageClose { get; set; } = true;
        /// <summary>焦点移到本窗体打开的子窗口(它拥有的窗口)时是否也关闭</summary>
        public virtual bool MessageCloseSub { get; set; } = false;

        /// <summary>
        /// 以下拉方式显示在控件下方: placed under the control (above it when there is no room
        /// below), kept on the control's screen, owned by the control's form.
        /// </summary>
        public void Layered(Control control)
        {
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            if (control.TopLevelControl is Form host && host != this) Owner = host;
            var area = Screen.FromControl(control).WorkingArea;
            var top0 = control.PointToScreen(Point.Empty);
            var p = new Point(top0.X, top0.Y + control.Height);
            if (p.Y + Height > area.Bottom && top0.Y - Height >= area.Top) p.Y = top0.Y - Height;
            if (p.X + Width > area.Right) p.X = area.Right - Width;
            if (p.X < area.Left) p.X = area.Left;
            if (p.Y < area.Top) p.Y = area.Top;
            Location = p;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Application.AddMessageFilter(this);
            filtering = true;
            if (UFocus)
            {
                Activate();
                if (!ContainsFocus) Focus();
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (MessageClose && IsHandleCreated)
            {
                BeginInvoke(new Action(() =>
                {
                    var act = Form.ActiveForm;
                    if (act == null || !IsMine(act)) CloseSelf();
                }));
            }
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (!MessageClose || closing) return false;
            if (m.Msg != WM_LBUTTONDOWN && m.Msg != WM_RBUTTONDOWN && m.Msg != WM_MBUTTONDOWN &&
                m.Msg != WM_NCLBUTTONDOWN && m.Msg != WM_NCRBUTTONDOWN) return false;
            var c = Control.FromChildHandle(m.HWnd);
            if (c == null) return false;
            var win = c.TopLevelControl as Form ?? c.FindForm();
            if (win != null && !IsMine(win)) BeginInvoke(new Action(CloseSelf));
            return false;
        }

        /// <summary>The form itself, or (unless MessageCloseSub) a window it owns directly or further down.</summary>
        bool IsMine(Form f)
        {
            if (f == this) return true;
            if (MessageCloseSub) return false;
            for (var o = f.Owner; o != null; o = o.Owner)
            {
                if (o == this) return true;
            }
            return false;
        }

        void CloseSelf()
        {
            if (closing || IsDisposed || !MessageClose) return;
            closing = true;
            Close();
            // a form closed while it still has to be kept (Cancel in FormClosing) may be closed again later
            if (!IsDisposed && Visible) closing = false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (filtering)
            {
                Application.RemoveMessageFilter(this);
                filtering = false;
            }
            base.OnFormClosed(e);
        }
    }
}
