using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ryControls
{
    /// <summary>
    /// 多行标签: wraps its text to its width (at any character, so text without spaces wraps too)
    /// and draws the lines LineDistance pixels apart.
    /// </summary>
    public class LabelTx : Label
    {
        const TextFormatFlags Flags = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
        List<string> lines = new List<string>();

        /// <summary>行间距</summary>
        [Description("行间距")]
        public int LineDistance { get; set; } = 0;

        /// <summary>
        /// 重新计算换行: breaks the text into lines for the current width and sets the height to
        /// hold them all.
        /// </summary>
        public void UpdateInfo()
        {
            lines = Wrap();
            Height = Padding.Vertical + lines.Count * (FontHeight + LineDistance);
            Invalidate();
        }

        List<string> Wrap()
        {
            var res = new List<string>();
            int max = ClientSize.Width - Padding.Horizontal;
            foreach (var para in Text.Replace("\r\n", "\n").Split('\n'))
            {
                int start = 0;
                for (int i = 1; i <= para.Length; i++)
                {
                    // the longest run from start that still fits; one character at least
                    if (i - start > 1 && TextRenderer.MeasureText(para.Substring(start, i - start), Font, Size.Empty, Flags).Width > max)
                    {
                        res.Add(para.Substring(start, i - 1 - start));
                        start = i - 1;
                    }
                }
                res.Add(para.Substring(start));
            }
            return res;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int y = Padding.Top;
            foreach (var line in lines.Count == 0 ? Wrap() : lines)
            {
                TextRenderer.DrawText(e.Graphics, line, Font, new Point(Padding.Left, y), Enabled ? ForeColor : SystemColors.GrayText, Flags);
                y += FontHeight + LineDistance;
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            lines.Clear();
            base.OnTextChanged(e);
        }

        protected override void OnResize(System.EventArgs e)
        {
            lines.Clear();
            base.OnResize(e);
        }
    }
}
