using System.ComponentModel;
using System.Windows.Forms;

namespace ryControls.Controls
{
    /// <summary>
    /// 富文本框: a grey hint while empty; with OnlyInputText, pasted content arrives as plain text.
    /// </summary>
    public class RichTextBox2 : RichTextBox
    {
        string emptyText = "";

        /// <summary>文本为空时显示的提示文字</summary>
        [Description("文本为空时显示的提示文字")]
        public string EmptyText
        {
            get => emptyText;
            // Null is stored as an empty string, and the repaint shows or clears the hint straight
            // away.
            set { emptyText = value ?? ""; Invalidate(); }
        }

        /// <summary>只能粘贴纯文本</summary>
        [Description("只能粘贴纯文本")]
        public bool OnlyInputText { get; set; } = false;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Both paste keys are caught before RichTextBox can paste rich content. Returning true
            // swallows the key even when nothing is pasted.
            if (OnlyInputText && (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert)))
            {
                if (!ReadOnly && Clipboard.ContainsText())
                {
                    SelectedText = Clipboard.GetText();
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnTextChanged(System.EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnGotFocus(System.EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(System.EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override void WndProc(ref Message m)
        {
            // The hint is drawn after the control has painted itself, so the base paint cannot
            // cover it.
            base.WndProc(ref m);
            if (m.Msg == EmptyTextPainter.WM_PAINT) EmptyTextPainter.Draw(this, emptyText);
        }
    }
}
