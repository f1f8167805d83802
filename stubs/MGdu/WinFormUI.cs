// Stand-in for the MGdu.WinFormUI skinning library (GMForm and its theme classes), written from
// this project's callers only. It keeps every theme value it is given and paints, plainly (no
// shadow, rounded region or animation), the caption (gradient, icon, title), the close, maximise
// and minimise boxes, the outer border and, on an MDI container, one tab per visible child in the
// MDI bar. A click on a box closes, maximises or restores, or minimises the form; dragging the
// caption moves it and a double-click maximises or restores it; a click on a tab activates that
// child. Docked controls lie below the caption.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MGdu.WinFormUI.MyGraphics
{
    /// <summary>窗体圆角样式</summary>
    public enum RoundStyle { None, All, Top, Bottom }
}

namespace MGdu.WinFormUI
{
    using MGdu.WinFormUI.MyGraphics;

    /// <summary>Colours of a caption button (min, max, close, MDI bar buttons) in each state.</summary>
    public class ButtonColorTable
    {
        public Color ForeColorNormal { get; set; } = Color.Gray;
        public Color ForeColorHover { get; set; } = Color.Gray;
        public Color ForeColorPressed { get; set; } = Color.Gray;
        public Color BackColorHover { get; set; } = Color.FromArgb(67, 139, 221);
        public Color BackColorPressed { get; set; } = Color.FromArgb(50, 125, 210);
    }

    /// <summary>Colours of the buttons placed on a themed form.</summary>
    public class ButtonSkinTable
    {
        public Color BackColor { get; set; } = Color.FromArgb(51, 76, 95);
        public bool ColorGradient { get; set; }
    }

    /// <summary>The values a GMForm is drawn with; one object may be shared by many forms.</summary>
    public class ThemeFormBase
    {
        public string ThemeName { get; set; } = "Base";
        public ButtonSkinTable ButtonSkin { get; set; } = new ButtonSkinTable();

        public Color CaptionBackColorTop { get; set; } = Color.FromArgb(232, 232, 232);
        public Color CaptionBackColorBottom { get; set; } = Color.FromArgb(248, 248, 248);
        public Color CaptionTextColor { get; set; } = Color.Black;
        public bool CaptionTextCenter { get; set; }
        public int CaptionHeight { get; set; } = 24;
        public int IconLeftMargin { get; set; } = 4;
        public Size IconSize { get; set; } = new Size(16, 16);

        public int BorderWidth { get; set; } = 1;
        /// <summary>
        /// SideResizeWidth is stored but never read. This stub does no edge hit-testing, so the
        /// borderless form cannot be resized by dragging its edges. The library's GMForm, unlike
        /// this stub, lets its edges be dragged to resize it.
        /// </summary>
        public int SideResizeWidth { get; set; } = 4;
        public bool UseDefaultTopRoundingFormRegion { get; set; } = true;
        public RoundStyle RoundedStyle { get; set; } = RoundStyle.All;
        public bool SetClientInset { get; set; } = true;
        public Color FormBackColor { get; set; } = SystemColors.Control;
        public Color FormBorderOutterColor { get; set; } = Color.Gray;
        public Color FormBorderInnerColor { get; set; } = Color.White;
        public Color FormBorderInmostColor { get; set; } = Color.White;

        public bool ShowShadow { get; set; } = true;
        public int ShadowWidth { get; set; } = 4;
        public Color ShadowColor { get; set; } = Color.Black;
        public int ShadowAValueDark { get; set; } = 80;
        public int ShadowAValueLight { get; set; } = 0;
        public bool UseShadowToResize { get; set; }

        public ButtonColorTable CloseBoxColor { get; set; } = new ButtonColorTable();
        public ButtonColorTable MinBoxColor { get; set; } = new ButtonColorTable();
        public ButtonColorTable MaxBoxColor { get; set; } = new ButtonColorTable();
        public Size MinBoxSize { get; set; } = new Size(30, 23);
        public Size MaxBoxSize { get; set; } = new Size(30, 23);
        public Size CloseBoxSize { get; set; } = new Size(30, 23);
        public Point ControlBoxOffset { get; set; } = new Point(1, 1);
        public int ControlBoxSpace { get; set; }

        // MDI bar (the tab strip of an MDI container)
        public Padding Mdi_BarMargin { get; set; } = new Padding(6, 0, 100, 0);
        public int Mdi_TabHeight { get; set; } = 28;
        public int Mdi_BarBottomRegionHeight { get; set; } = 3;
        public int Mdi_TabMinWidth { get; set; } = 70;
        public int Mdi_TabNormalWidth { get; set; } = 150;
        public int Mdi_TabMaxWidth { get; set; } = 200;
        public bool Mdi_TabShowBorder { get; set; } = true;
        public bool Mdi_ShowTabCloseIcon { get; set; } = true;
        /// <summary>
        /// This stub draws no new-tab button, list-all button or tab close icon, so these Mdi_
        /// flags and the button sizes and colours below have no effect here. They do have an effect
        /// in MGdu.WinFormUI, whose MDI bar shows these buttons.
        /// </summary>
        public bool Mdi_ShowNewTabBtn { get; set; } = true;
        public bool Mdi_AlwaysShowListAllBtn { get; set; } = true;
        public Color Mdi_TabActiveBackColorTop { get; set; } = Color.White;
        public Color Mdi_TabActiveBackColorBottom { get; set; } = Color.White;
        public Color Mdi_TabDeactiveBackColorTop { get; set; } = Color.FromArgb(230, 230, 230);
        public Color Mdi_TabDeactiveBackColorBottom { get; set; } = Color.FromArgb(230, 230, 230);
        public Size Mdi_NewTabBtnSize { get; set; } = new Size(24, 24);
        public int Mdi_NewTabBtnBottomSpace { get; set; } = 1;
        public ButtonColorTable Mdi_NewTabBtnColor { get; set; } = new ButtonColorTable();
        public Size Mdi_ListAllBtnSize { get; set; } = new Size(24, 24);
        public int Mdi_ListAllBtnBottomSpace { get; set; } = 1;
        public ButtonColorTable Mdi_ListAllBtnColor { get; set; } = new ButtonColorTable();
    }

    /// <summary>
    /// Borderless form drawn from its XTheme: a caption with icon, title and control boxes, a
    /// border line and, on an MDI container, a tab per child.
    /// </summary>
    public class GMForm : Form
    {
        enum Box { None, Close, Max, Min }

        static readonly ButtonColorTable defaultBoxColor = new ButtonColorTable();
        ThemeFormBase xTheme = new ThemeFormBase();
        bool mdiBarMade;
        Box hoverBox, pressedBox;
        bool dragging;
        Point dragMouse, dragLocation;

        public GMForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>主题; the form's values below read and write it.</summary>
        public ThemeFormBase XTheme
        {
            get => xTheme;
            set
            {
                xTheme = value ?? new ThemeFormBase();
                BackColor = xTheme.FormBackColor;
                Invalidate();
            }
        }

        /// <summary>标题栏图标</summary>
        public Image GMFormIcon { get; set; }
        public int IconLeftMargin { get => xTheme.IconLeftMargin; set => xTheme.IconLeftMargin = value; }
        public int ShadowWidth { get => xTheme.ShadowWidth; set => xTheme.ShadowWidth = value; }
        public int ShadowAValueDark { get => xTheme.ShadowAValueDark; set => xTheme.ShadowAValueDark = value; }
        public bool UseShadowToResize { get => xTheme.UseShadowToResize; set => xTheme.UseShadowToResize = value; }
        public Point ControlBoxOffset { get => xTheme.ControlBoxOffset; set => xTheme.ControlBoxOffset = value; }
        public int BorderWidth => xTheme.BorderWidth;
        public int CaptionHeight => xTheme.CaptionHeight;

        public event EventHandler MdiBarCreated;
        /// <summary>
        /// This event and MdiTabCloseButtonClick are never raised in this stub, because it has no
        /// new-tab button or tab close icon to click. MGdu.WinFormUI, unlike this stub, raises them
        /// when those buttons are clicked.
        /// </summary>
        public event EventHandler MdiNewTabButtonClick;
        public event EventHandler MdiTabCloseButtonClick;

        /// <summary>
        /// Where the MDI bar lies: inside Mdi_BarMargin across the client width, one tab high.
        /// Empty until the bar is made (an MDI container's Load).
        /// </summary>
        public Rectangle MdiBarBounds
        {
            get
            {
                if (!mdiBarMade) return Rectangle.Empty;
                var m = xTheme.Mdi_BarMargin;
                return new Rectangle(m.Left, m.Top, Math.Max(0, ClientSize.Width - m.Horizontal),
                    xTheme.Mdi_TabHeight + xTheme.Mdi_BarBottomRegionHeight);
            }
        }

        /// <summary>激活指定的MDI子窗口</summary>
        public void ActivateMdiChildForm(Form form)
        {
            form.Activate();
        }

        /// <summary>Hooked to each MDI child by the container: the bar is redrawn as children come and go.</summary>
        protected void MdiChildClosed(object sender, FormClosedEventArgs e) => Invalidate(MdiBarBounds);
        protected void MdiChildVisibleChange(object sender, EventArgs e) => Invalidate(MdiBarBounds);

        protected override void OnMdiChildActivate(EventArgs e)
        {
            base.OnMdiChildActivate(e);
            Invalidate(MdiBarBounds);
        }

        /// <summary>
        /// Where a box lies: close at the right by ControlBoxOffset, then max, then min, ControlBoxSpace
        /// apart; empty when not shown.
        /// </summary>
        Rectangle BoxBounds(Box box)
        {
            var t = xTheme;
            if (!ControlBox) return Rectangle.Empty;
            int right = ClientSize.Width - t.ControlBoxOffset.X;
            var boxes = new[] { (Box.Close, true, t.CloseBoxSize), (Box.Max, MaximizeBox, t.MaxBoxSize), (Box.Min, MinimizeBox, t.MinBoxSize) };
            foreach (var (b, shown, size) in boxes)
            {
                if (!shown) continue;
                var r = new Rectangle(right - size.Width, t.ControlBoxOffset.Y, size.Width, size.Height);
                if (b == box) return r;
                right = r.Left - t.ControlBoxSpace;
            }
            return Rectangle.Empty;
        }

        Box BoxAt(Point p)
        {
            foreach (var b in new[] { Box.Close, Box.Max, Box.Min })
                if (BoxBounds(b).Contains(p)) return b;
            return Box.None;
        }

        /// <summary>
        /// The visible MDI children, each with its tab: Mdi_TabNormalWidth wide where there is room,
        /// else the bar shared, never under Mdi_TabMinWidth or over Mdi_TabMaxWidth.
        /// </summary>
        (Form child, Rectangle tab)[] MdiTabs()
        {
            var bar = MdiBarBounds;
            if (bar.IsEmpty) return new (Form, Rectangle)[0];
            var kids = Array.FindAll(MdiChildren, f => f.Visible && !f.IsDisposed);
            var t = xTheme;
            int w = t.Mdi_TabNormalWidth;
            if (kids.Length * w > bar.Width) w = bar.Width / Math.Max(1, kids.Length);
            w = Math.Max(t.Mdi_TabMinWidth, Math.Min(t.Mdi_TabMaxWidth, w));
            var tabs = new (Form, Rectangle)[kids.Length];
            for (int i = 0; i < kids.Length; i++)
                tabs[i] = (kids[i], new Rectangle(bar.Left + i * w, bar.Top, w - 2, t.Mdi_TabHeight));
            return tabs;
        }

        void SetHover(Box box)
        {
            if (box == hoverBox) return;
            Invalidate(BoxBounds(hoverBox));
            hoverBox = box;
            Invalidate(BoxBounds(hoverBox));
        }

        void ToggleMaximize() =>
            WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            var box = BoxAt(e.Location);
            if (box != Box.None)
            {
                pressedBox = box;
                Invalidate(BoxBounds(box));
                return;
            }
            if (e.Y < xTheme.CaptionHeight && WindowState != FormWindowState.Maximized)
            {
                dragging = true;
                dragMouse = MousePosition;
                dragLocation = Location;
                return;
            }
            foreach (var (child, tab) in MdiTabs())
            {
                if (tab.Contains(e.Location))
                {
                    ActivateMdiChildForm(child);
                    break;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging && MouseButtons == MouseButtons.Left)
            {
                var m = MousePosition;
                Location = new Point(dragLocation.X + m.X - dragMouse.X, dragLocation.Y + m.Y - dragMouse.Y);
                return;
            }
            dragging = false;
            SetHover(BoxAt(e.Location));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
            var box = pressedBox;
            pressedBox = Box.None;
            if (box == Box.None) return;
            Invalidate(BoxBounds(box));
            if (BoxAt(e.Location) != box) return;
            hoverBox = Box.None;
            if (box == Box.Close) Close();
            else if (box == Box.Max) ToggleMaximize();
            else WindowState = FormWindowState.Minimized;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHover(Box.None);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            dragging = false;
            if (e.Button == MouseButtons.Left && MaximizeBox && e.Y < xTheme.CaptionHeight && BoxAt(e.Location) == Box.None)
                ToggleMaximize();
        }

        /// <summary>
        /// Docked controls lie below the caption and its border line. An MDI container places its
        /// MdiClient and bar itself, so it keeps the whole client area.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                var r = base.DisplayRectangle;
                if (IsMdiContainer) return r;
                int top = Math.Min(r.Height, xTheme.BorderWidth + xTheme.CaptionHeight);
                return new Rectangle(r.X, r.Y + top, r.Width, r.Height - top);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsMdiContainer && !mdiBarMade)
            {
                mdiBarMade = true;
                MdiBarCreated?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate(new Rectangle(0, 0, Width, xTheme.CaptionHeight));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var t = xTheme;
            var g = e.Graphics;
            var cap = new Rectangle(0, 0, ClientSize.Width, t.CaptionHeight);
            if (cap.Width > 0 && cap.Height > 0)
            {
                using (var br = new LinearGradientBrush(cap, t.CaptionBackColorTop, t.CaptionBackColorBottom, LinearGradientMode.Vertical))
                    g.FillRectangle(br, cap);
            }
            int x = t.BorderWidth + t.IconLeftMargin;
            if (GMFormIcon != null)
            {
                g.DrawImage(GMFormIcon, new Rectangle(x, (t.CaptionHeight - t.IconSize.Height) / 2, t.IconSize.Width, t.IconSize.Height));
                x += t.IconSize.Width + 4;
            }
            int boxesLeft = cap.Width;
            foreach (var b in new[] { Box.Close, Box.Max, Box.Min })
            {
                var r = BoxBounds(b);
                if (r.IsEmpty) continue;
                boxesLeft = Math.Min(boxesLeft, r.Left);
                DrawBox(g, b, r);
            }
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis |
                        (t.CaptionTextCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            var textRect = t.CaptionTextCenter ? cap : new Rectangle(x, 0, Math.Max(0, boxesLeft - x), cap.Height);
            TextRenderer.DrawText(g, Text, Font, textRect, t.CaptionTextColor, flags);
            var active = ActiveMdiChild;
            foreach (var (child, tab) in MdiTabs())
            {
                bool on = child == active;
                using (var br = new LinearGradientBrush(new Rectangle(tab.X, tab.Y, tab.Width, tab.Height + 1),
                    on ? t.Mdi_TabActiveBackColorTop : t.Mdi_TabDeactiveBackColorTop,
                    on ? t.Mdi_TabActiveBackColorBottom : t.Mdi_TabDeactiveBackColorBottom, LinearGradientMode.Vertical))
                    g.FillRectangle(br, tab);
                if (t.Mdi_TabShowBorder)
                    g.DrawRectangle(Pens.Gray, tab.X, tab.Y, tab.Width - 1, tab.Height - 1);
                TextRenderer.DrawText(g, child.Text, Font, Rectangle.Inflate(tab, -4, 0), Color.Black,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
            if (t.BorderWidth > 0)
            {
                using (var pen = new Pen(t.FormBorderOutterColor, t.BorderWidth) { Alignment = PenAlignment.Inset })
                    g.DrawRectangle(pen, new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1));
            }
        }

        /// <summary>One box: its back in the hover or pressed colour, and its sign (x, square or bar) in the fore colour.</summary>
        void DrawBox(Graphics g, Box box, Rectangle r)
        {
            var c = (box == Box.Close ? xTheme.CloseBoxColor : box == Box.Max ? xTheme.MaxBoxColor : xTheme.MinBoxColor) ?? defaultBoxColor;
            var fore = c.ForeColorNormal;
            if (box == pressedBox)
            {
                using (var br = new SolidBrush(c.BackColorPressed)) g.FillRectangle(br, r);
                fore = c.ForeColorPressed;
            }
            else if (box == hoverBox && pressedBox == Box.None)
            {
                using (var br = new SolidBrush(c.BackColorHover)) g.FillRectangle(br, r);
                fore = c.ForeColorHover;
            }
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            using (var pen = new Pen(fore))
            {
                if (box == Box.Close)
                {
                    g.DrawLine(pen, cx - 5, cy - 5, cx + 5, cy + 5);
                    g.DrawLine(pen, cx - 5, cy + 5, cx + 5, cy - 5);
                }
                else if (box == Box.Min)
                    g.DrawLine(pen, cx - 5, cy + 4, cx + 5, cy + 4);
                else if (WindowState == FormWindowState.Maximized)
                {
                    g.DrawRectangle(pen, cx - 5, cy - 2, 8, 7);
                    g.DrawLines(pen, new[] { new Point(cx - 2, cy - 2), new Point(cx - 2, cy - 5), new Point(cx + 5, cy - 5),
                        new Point(cx + 5, cy + 2), new Point(cx + 3, cy + 2) });
                }
                else
                    g.DrawRectangle(pen, cx - 5, cy - 5, 10, 10);
            }
        }
    }
}
