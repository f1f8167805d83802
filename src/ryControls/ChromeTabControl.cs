using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ryControls
{
    /// <summary>
    /// 标签页控件 with the Chrome-style settings the designers set. The tabs are the TabControl's
    /// own; a right click on a tab selects it and opens TabContextMenuStrip.
    /// </summary>
    public class ChromeTabControl : TabControl
    {
        /// <summary>是否允许拖动标签</summary>
        public bool AllowDragTab { get; set; }
        /// <summary>标签页背景图</summary>
        public Image BackTabPageImage { get; set; }
        /// <summary>标签圆角</summary>
        public int Radius { get; set; } = 8;
        /// <summary>显示新建按钮</summary>
        public bool ShowAddButton { get; set; }
        /// <summary>显示关闭按钮</summary>
        public bool ShowCloseButton { get; set; }
        /// <summary>标签最大宽度</summary>
        public int TabMaxWidth { get; set; } = 200;
        /// <summary>非活动标签的起始色</summary>
        public Color TabOffColorStart { get; set; } = Color.Linen;
        /// <summary>非活动标签的结束色</summary>
        public Color TabOffColorEnd { get; set; } = Color.White;
        /// <summary>标签的右键菜单</summary>
        [Description("标签的右键菜单")]
        public ContextMenuStrip TabContextMenuStrip { get; set; }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || TabContextMenuStrip == null) return;
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(e.Location))
                {
                    SelectedIndex = i;
                    TabContextMenuStrip.Show(this, e.Location);
                    return;
                }
            }
        }
    }
}
