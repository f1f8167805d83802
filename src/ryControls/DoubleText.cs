using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ryControls
{
    /// <summary>
    /// 选择框: a read-only text showing the chosen name and a pick button. selectId holds the
    /// chosen id(s); OnSelected is raised when the user asks to pick.
    /// </summary>
    public class DoubleText : UserControl
    {
        readonly TextBox txt = new TextBox { ReadOnly = true, BackColor = Color.White, Dock = DockStyle.Fill };
        readonly Button btn = new Button { Text = "...", Dock = DockStyle.Right, Width = 28 };

        /// <summary>选中的编号(多个时以分隔符连接)</summary>
        public string selectId = "";

        public DoubleText()
        {
            Controls.Add(txt);
            Controls.Add(btn);
            btn.Click += (s, e) => Pick();
            txt.DoubleClick += (s, e) => Pick();
            txt.TextChanged += (s, e) => OnTextChanged(e);
        }

        /// <summary>点击选择按钮时激发</summary>
        [Description("点击选择按钮时激发")]
        public event EventHandler OnSelected;

        void Pick()
        {
            OnSelected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>显示的名称</summary>
        [Description("显示的名称")]
        public string SelectName
        {
            get => txt.Text;
            set => txt.Text = value ?? "";
        }

        [Browsable(true)]
        public override string Text
        {
            get => txt.Text;
            set => txt.Text = value ?? "";
        }
    }
}
