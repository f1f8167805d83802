using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ryControls
{
    /// <summary>
    /// 文本框: grey hint text while empty, an optional digits-only mode, a tooltip, and TextChanged2
    /// raised on every change of the text.
    /// </summary>
    public class TextBoxEx2 : TextBox
    {
        readonly ToolTip tip = new ToolTip();
        string emptyText = "";
        string toolTip = "";

        /// <summary>文本为空且没有焦点时显示的提示文字</summary>
        [Description("文本为空时显示的提示文字")]
        public string EmptyText
        {
            get => emptyText;
            set { emptyText = value ?? ""; Invalidate(); }
        }

        /// <summary>只能输入数字</summary>
        [Description("只能输入数字")]
        public bool OnlyNumeric { get; set; } = false;

        /// <summary>鼠标悬停时的提示</summary>
        [Description("鼠标悬停时的提示")]
        public string ToolTip
        {
            get => toolTip;
            set { toolTip = value ?? ""; tip.SetToolTip(this, toolTip); }
        }

        /// <summary>文本改变时激发</summary>
        [Description("文本改变时激发")]
        public event EventHandler TextChanged2;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
            TextChanged2?.Invoke(this, e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (OnlyNumeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == EmptyTextPainter.WM_PAINT) EmptyTextPainter.Draw(this, emptyText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Draws a text box's hint over it after the box has painted itself (the box paints natively
    /// on Windows, so the hint is drawn once its WM_PAINT is done).
    /// </summary>
    static class EmptyTextPainter
    {
        internal const int WM_PAINT = 0x000F;

        internal static void Draw(TextBoxBase box, string hint)
        {
            if (string.IsNullOrEmpty(hint) || box.TextLength > 0 || box.Focused) return;
            using (var g = box.CreateGraphics())
            {
                TextRenderer.DrawText(g, hint, box.Font, new Rectangle(1, 1, box.ClientSize.Width - 2, box.ClientSize.Height - 2),
                    SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.WordBreak);
            }
        }
    }
}
