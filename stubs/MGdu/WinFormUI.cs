// Stand-in for the MGdu.WinFormUI skinning library (GMForm and its theme classes), written from
// this project's callers only. It keeps every theme value it is given and paints no more than the
// caption (gradient, icon, title) and the outer border; the MDI bar is a reserved rectangle.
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
    /// Borderless form drawn from its XTheme: a caption with icon and title, and a border line.
    /// </summary>
    public class GMForm : Form
    {
        ThemeFormBase xTheme = new ThemeFormBase();
        bool mdiBarMade;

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
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis |
                        (t.CaptionTextCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            var textRect = t.CaptionTextCenter ? cap : new Rectangle(x, 0, Math.Max(0, cap.Width - x), cap.Height);
            TextRenderer.DrawText(g, Text, Font, textRect, t.CaptionTextColor, flags);
            if (t.BorderWidth > 0)
            {
                using (var pen = new Pen(t.FormBorderOutterColor, t.BorderWidth) { Alignment = PenAlignment.Inset })
                    g.DrawRectangle(pen, new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1));
            }
        }
    }
}
