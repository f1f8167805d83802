/*
 * The skin theme named TabForm, set entirely in the constructor, for windows with a tab bar under
 * a 26-pixel caption. It uses a light grey body and grey caption, with all three border layers
 * grey. The shadow is hidden, but it still serves as the resize grip. The theme also sets the MDI
 * tab colours and widths, and the new-tab and list-all button sizes and colours.
 */
using MGdu.WinFormUI;
using System.Drawing;
using System.Windows.Forms;
namespace FennoNo
{
	public class ThemeTabForm : ThemeFormBase
	{
		public ThemeTabForm() : base()
		{
			// 定义主题名称
			ThemeName = "TabForm";

			IconSize = new Size(16, 16);
			IconLeftMargin = 8;

			BorderWidth = 1;
			// SkinMdiForm sets the same caption height and tab widths again on its own theme at
			// Load.
			CaptionHeight = 26;

			// 定义按钮颜色
			ButtonSkin.BackColor = Color.FromArgb(2, 60, 162);
			ButtonSkin.ColorGradient = true;

			// 标题的背景色
			CaptionBackColorTop = Color.FromArgb(232, 232, 232);
			CaptionBackColorBottom = Color.FromArgb(248, 248, 248);
			// 标题文字颜色
			CaptionTextColor = Color.Gray;

			FormBackColor = Color.FromArgb(242, 242, 242);

			//窗体边框外层颜色
			FormBorderOutterColor = Color.Gray;
			//窗体边框内层颜色
			FormBorderInnerColor = Color.Gray;
			//窗体边框最内存颜色
			FormBorderInmostColor = Color.Gray;
			// 设置拖动缩放窗体大小时的感应宽度
			SideResizeWidth = 6;
			// 设置是否显示外部特效矩形
			ShowShadow = false;
			// 设置外部特效矩形的宽度
			ShadowWidth = 2;
			// 设置外部特效矩形的颜色
			ShadowColor = Color.Gray;
			// 设置外部特效矩形颜色的深浅值
			ShadowAValueDark = 50;
			// 设置外部特效矩形颜色的浅淡值
			ShadowAValueLight = 0;
			// 设置是否使用自定义特效大小拖动窗体
			UseShadowToResize = true;

			// 这是MDI窗体Tab页的活动的背景色
			Mdi_TabActiveBackColorTop = Color.White;
			Mdi_TabActiveBackColorBottom = Color.FromArgb(248, 248, 248);
			// 这是MDI窗体Tab页非活动的背景色
			Mdi_TabDeactiveBackColorTop = Color.FromArgb(230, 230, 230);
			Mdi_TabDeactiveBackColorBottom = Color.FromArgb(230, 230, 230);
			// 定义各按钮的大小,左上角图标与上边框之间的距离
			MinBoxSize = MaxBoxSize = CloseBoxSize = new Size(30, 23);
			ControlBoxOffset = new Point(1, 1);
			ControlBoxSpace = 0;
			// 关闭按钮
			this.CloseBoxColor.ForeColorNormal
				= this.CloseBoxColor.ForeColorHover
				= this.CloseBoxColor.ForeColorPressed
				= Color.Gray;
			this.CloseBoxColor.BackColorHover = Color.FromArgb(217, 71, 71);
			this.CloseBoxColor.BackColorPressed = Color.FromArgb(188, 52, 52);
			// 最小化、最大化按钮颜色
			MinBoxColor = MaxBoxColor = new ButtonColorTable()
			{
				ForeColorNormal = Color.Gray,
				ForeColorHover = Color.Gray,
				ForeColorPressed = Color.Gray,
				BackColorHover = Color.FromArgb(67, 139, 221),
				BackColorPressed = Color.FromArgb(50, 125, 210)
			};
			Mdi_NewTabBtnSize = new Size(24, 24);//新建标签按钮的大小（不包含边框）
			Mdi_NewTabBtnBottomSpace = 1;//新建标签按钮距离下边的距离
			Mdi_NewTabBtnColor = new ButtonColorTable()//绘制颜色
			{
				ForeColorNormal = Color.Gray,
				ForeColorHover = Color.Gray,
				ForeColorPressed = Color.Gray,
				BackColorHover = Color.White,
				BackColorPressed = Color.WhiteSmoke
			};
			Mdi_ListAllBtnSize = new Size(24, 24);//列出各个标签按钮
			Mdi_ListAllBtnBottomSpace = 1;
			// This uses the same instance as Mdi_NewTabBtnColor, so both buttons change together.
			Mdi_ListAllBtnColor = Mdi_NewTabBtnColor;//绘制颜色
			Mdi_TabMinWidth = 70;
			Mdi_TabNormalWidth = 100;
			Mdi_TabMaxWidth = 145;
			Mdi_AlwaysShowListAllBtn = false;
			Mdi_BarBottomRegionHeight = 0;
			Mdi_TabShowBorder = false;
			// Tab close icons are on in this theme. SkinMdiForm turns them off on its own theme.
			Mdi_ShowTabCloseIcon = true;
		}
	}
}
