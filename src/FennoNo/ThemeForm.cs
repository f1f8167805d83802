/*
 * The default skin theme, set entirely in the constructor. It gives a grey gradient caption with
 * grey text and a 1-pixel grey and white border. It uses no rounded corners, no shadow and no
 * client inset. The control-box buttons are flush, 30x23 and grey. Close turns red on hover and
 * press, while minimise and maximise turn blue.
 */
using MGdu.WinFormUI;
using MGdu.WinFormUI.MyGraphics;
using System.Drawing;
using System.Windows.Forms;
namespace FennoNo
{
	public class ThemeForm : ThemeFormBase
	{
		public ThemeForm() : base()
		{
			// 定义主题名称
			ThemeName = "Default";

			// 定义按钮颜色
			ButtonSkin.BackColor = Color.FromArgb(2, 60, 162);
			// ButtonSkin colours the theme's buttons with a gradient from this blue base.
			ButtonSkin.ColorGradient = true;

			// 标题的背景色
			CaptionBackColorTop = Color.FromArgb(232, 232, 232);
			CaptionBackColorBottom = Color.FromArgb(248, 248, 248);
			// 标题文字颜色
			CaptionTextColor = Color.Gray;

			// 窗体左，下，右边框的宽度
			BorderWidth = 1;

			// 设置窗体的图标的大小
			IconSize = new Size(22, 22);

			// 设置拖动缩放窗体大小时的感应宽度
			SideResizeWidth = 4;
			// The default top-rounded region is turned off, matching RoundStyle.None, so corners
			// stay square.
			this.UseDefaultTopRoundingFormRegion = false;

			this.RoundedStyle = RoundStyle.None;
			//窗体边框外层颜色
			FormBorderOutterColor = Color.Gray;
			//窗体边框内层颜色
			FormBorderInnerColor = Color.White;
			SetClientInset = false;
			ShowShadow = false;
			CaptionTextCenter = false;
			// 关闭按钮
			this.CloseBoxColor.ForeColorNormal
				= this.CloseBoxColor.ForeColorHover
				= this.CloseBoxColor.ForeColorPressed
				= Color.Gray;
			this.CloseBoxColor.BackColorHover = Color.FromArgb(217, 71, 71);
			this.CloseBoxColor.BackColorPressed = Color.FromArgb(188, 52, 52);

			// 最小化按钮颜色
			this.MinBoxColor.ForeColorNormal =
				this.MinBoxColor.ForeColorHover =
				this.MinBoxColor.ForeColorPressed =
				 Color.Gray;
			this.MinBoxColor.BackColorHover = Color.FromArgb(67, 139, 221);
			this.MinBoxColor.BackColorPressed = Color.FromArgb(50, 125, 210);

			// 最大化按钮颜色
			this.MaxBoxColor.ForeColorNormal =
				this.MaxBoxColor.ForeColorHover =
				this.MaxBoxColor.ForeColorPressed =
				 Color.Gray;
			this.MaxBoxColor.BackColorHover = Color.FromArgb(67, 139, 221);
			this.MaxBoxColor.BackColorPressed = Color.FromArgb(50, 125, 210);

			// 定义各按钮的大小,左上角图标与上边框之间的距离
			MinBoxSize = MaxBoxSize = CloseBoxSize = new Size(30, 23);
			// The buttons sit 1 pixel from the edge with no space between them.
			ControlBoxOffset = new Point(1, 1);
			ControlBoxSpace = 0;
		}
	}
}
