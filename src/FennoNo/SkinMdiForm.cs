/*
 * An MDI container whose hosted child forms show as tabs on the skinned MDI bar. An optional
 * TopPanel can sit under the caption, with the MDI client area placed below. The constructor finds
 * the MdiClient. Load applies the theme's tab settings and undocks that client so it can be placed
 * by hand. Once the MDI bar exists, the layout runs. A short background thread then marshals back
 * to the UI thread to make every form in MdiForms a maximised child and activate the first. Every
 * size change recomputes the bar margin and the client bounds.
 */
using MGdu.WinFormUI;
using ryControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace FennoNo
{
	[ComVisible(true)]
	public class SkinMdiForm : GMForm
	{
		/// <summary>
		/// 顶部栏
		/// </summary>
		[Description("顶部栏")]
		public Panel TopPanel { get; set; } = null;
		/// <summary>
		/// Must be filled before the MDI bar is created, because each entry is made a child only
		/// then.
		/// </summary>
		public List<Form> MdiForms { get; set; } = new List<Form>();
		private MdiClient _mdiClient;
		private int PanelTopHeight { get; set; } = 27;
		private System.ComponentModel.IContainer components = null;
		public SkinMdiForm()
		{
			InitializeComponent();
			InitMdiSkin();
		}
		void InitMdiSkin()
		{
			// Runs after InitializeComponent has set IsMdiContainer, so the MdiClient already
			// exists. If none is found, client placement is skipped everywhere.
			_mdiClient = FindMdiClient();
			this.SizeChanged += (sender, e) =>
			{
				if (WindowState == FormWindowState.Maximized)
				{
					// When maximised, the control box moves down by the border width. Otherwise it
					// keeps a 1-pixel offset.
					ControlBoxOffset = new Point(4, this.BorderWidth);
				}
				else
				{
					ControlBoxOffset = new Point(4, 1);
				}
				SetFormItemLocation(TopPanel);
			};
			this.Load += (object sender, EventArgs e) =>
			{
				this.XTheme = SkinSetting.FormSkin;
				XTheme.CaptionHeight = 26;
				XTheme.Mdi_TabMinWidth = 70;
				XTheme.Mdi_TabNormalWidth = 100;
				XTheme.Mdi_TabMaxWidth = 145;
				XTheme.Mdi_ShowNewTabBtn = false;
				XTheme.Mdi_AlwaysShowListAllBtn = false;
				XTheme.Mdi_BarBottomRegionHeight = 0;
				XTheme.Mdi_ShowTabCloseIcon = false;
				XTheme.Mdi_TabShowBorder = false;
				XTheme.Mdi_BarMargin = new Padding(6, 0, 100, 0);

				XTheme.Mdi_TabActiveBackColorTop = Color.White;
				XTheme.Mdi_TabActiveBackColorBottom = Color.FromArgb(248, 248, 248);
				XTheme.Mdi_TabDeactiveBackColorTop = Color.FromArgb(230, 230, 230);
				XTheme.Mdi_TabDeactiveBackColorBottom = Color.FromArgb(230, 230, 230);

				this.MdiNewTabButtonClick += NewFormClick;
				this.MdiTabCloseButtonClick += ChildFormClose;

				if (_mdiClient != null)
				{
					// Undocking lets SetMdiClientLocation set its bounds by hand.
					_mdiClient.Dock = DockStyle.None;
					_mdiClient.BackColor = Color.White;
				}
			};
			this.MdiBarCreated += (object sender, EventArgs e) =>
			{
				SetFormItemLocation(TopPanel);
				// Pending messages are processed first. The thread waits 10 ms, then Invoke runs
				// child creation on the UI thread with layout suspended.
				Application.DoEvents();
				System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
				{
					System.Threading.Thread.Sleep(10);
					this.Invoke(new Action(() =>
					{
						SuspendLayout();

						for (int i = 0; i < MdiForms.Count; i++)
						{
							CreateNewChild(MdiForms[i]);
						}
						ResumeLayout(false);
						if (MdiChildren.Length > 0)
							this.ActivateMdiChildForm(MdiChildren[0]);
					}));

				}));
				thr.Start();
			};
		}
		/// <summary>
		/// 创建子窗口
		/// </summary>
		public void CreateNewChild(Form form)
		{
			// Hooks are attached before MdiParent and Show, so events raised while the child is
			// first shown are caught. The method can also add children after startup.
			form.FormClosed += MdiChildClosed;
			form.VisibleChanged += MdiChildVisibleChange;
			form.MdiParent = this;
			form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			form.SizeGripStyle = SizeGripStyle.Show;
			form.WindowState = FormWindowState.Maximized;
			form.Show();
		}

		private void NewFormClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// 当页面关闭时执行的事件
		/// </summary>
		private void ChildFormClose(object sender, EventArgs e)
		{
			// Senders that are not forms are ignored.
			Form frm = sender as Form;
			if (frm != null) frm.Close();
		}
		/// <summary>
		/// 查找MdiClient
		/// </summary>
		/// <returns></returns>
		private MdiClient FindMdiClient()
		{
			MdiClient temp = null;
			// Returns the first MdiClient among the direct controls, or null.
			foreach (Control item in Controls)
			{
				if ((temp = item as MdiClient) != null)
				{
					break;
				}
			}
			return temp;
		}
		#region 设置面板控件Mdibar的位置

		/// <summary>
		/// 设置面板控件Mdibar的位置
		/// </summary>
		private void SetMdiBarLocation()
		{
			// The margin is the border width on the left and right. At the top it is the border
			// plus the caption height plus the TopPanel height. For example, border 1, caption 26
			// and panel 40 give (1, 67, 1, 0). The form is repainted only when the margin changes.
			Padding newMdiBarMargin = Padding.Empty;

			newMdiBarMargin = new Padding(BorderWidth, BorderWidth + XTheme.CaptionHeight + (TopPanel == null ? 0 : TopPanel.Height), BorderWidth, 0);

			if (XTheme.Mdi_BarMargin != newMdiBarMargin)
			{
				XTheme.Mdi_BarMargin = newMdiBarMargin;
				this.Invalidate();
			}
		}
		#endregion
		private void SetPanelTopLocation(Panel PnlTop)
		{
			if (PnlTop != null)
			{
				// The panel goes under the MDI bar's bottom-left corner at the bar's width.
				// Nothing happens if it is already at that location, even when the width differs.
				var newLocation = new Point(this.MdiBarBounds.Left, this.MdiBarBounds.Bottom);
				var newSize = new Size(this.MdiBarBounds.Width, PnlTop.Height);
				if (PnlTop.Location == newLocation) return;

				// Anchor is cleared during the move and restored afterwards, so the new bounds
				// become the base the anchors keep on later resizes.
				PnlTop.Anchor = AnchorStyles.None;
				PnlTop.Location = newLocation;
				PnlTop.Size = newSize;
				PnlTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			}
		}
		/// <summary>
		/// 设置相应元素的位置
		/// </summary>
		/// <param name="PnlTop"></param>
		private void SetFormItemLocation(Panel PnlTop)
		{
			this.SetMdiBarLocation();
			this.SetMdiClientLocation(PnlTop);
		}
		/// <summary>
		/// 设置里面子窗口的位置（以包含窗口为准）
		/// </summary>
		/// <param name="PnlTop"></param>
		private void SetMdiClientLocation(Panel PnlTop)
		{
			if (_mdiClient == null) return;
			var newLocation = Point.Empty;
			Size newSize;
			if (PnlTop != null)
			{
				// With a panel, the client starts one tab height below it at the panel's width.
				// Its height leaves at the bottom half the horizontal gap between the client width
				// and the panel width. For example, client 800x600 with a panel at left 10, bottom
				// 80 and width 780, and tab height 28, gives location (10,108) and height
				// 600-108-10 = 482.
				newLocation = new Point(PnlTop.Left, PnlTop.Bottom + XTheme.Mdi_TabHeight);
				if (_mdiClient.Location == newLocation) return;
				int ch = this.ClientSize.Height - newLocation.Y - (this.ClientSize.Width - PnlTop.Width) / 2;
				newSize = new Size(PnlTop.Width, ch);
			}
			else
			{
				// Without a panel, the client starts under the caption and the tab bar. It is 20
				// pixels narrower than the client area, and its height is the form height minus
				// that top minus 40.
				newLocation = new Point(1, this.CaptionHeight + XTheme.Mdi_TabHeight);
				// An unchanged location returns early and leaves the size alone. The four-side
				// anchor then keeps the size following the form.
				if (_mdiClient.Location == newLocation) return;
				int ch = this.Height - newLocation.Y - 40;
				newSize = new Size(this.ClientSize.Width - 20, ch);
			}
			_mdiClient.Anchor = AnchorStyles.None;
			_mdiClient.Location = newLocation;
			_mdiClient.Size = newSize;
			_mdiClient.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}

		#region 代码段
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SkinMdiForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(505, 444);
			this.IsMdiContainer = true;
			this.Name = "SkinMdiForm";
			this.Text = "SkinMdiForm";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
