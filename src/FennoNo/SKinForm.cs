/*
 * A borderless skinned base window that places itself when first created and logs how long it
 * stays open. Unless in the designer, OnCreateControl runs InitForm, which applies
 * SkinSetting.FormSkin and then centres the window. With CenterParent it centres on the open form
 * whose handle matches its parent window. With CenterScreen it centres on the screen. When
 * RecordUseTime is true, InitForm registers with SkinForms.DoMon, and the stored id is settled
 * again on close. The static helpers build forms by type through Activator. ShowFormOne reuses an
 * open form of that exact type, sending it its arguments as a JSON message before centring and
 * raising it.
 */
using MGdu.WinFormUI;
using Newtonsoft.Json.Linq;
using quadaDex;
using ryControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace FennoNo
{
	[ComVisible(true)]
	public class SKinForm : GMForm
	{
		/// <summary>
		/// ShowFormOne sends this message id to an already open window, with its arguments as a
		/// JSON string.
		/// </summary>
		public static int MSG_RevPram { get; } = 112233;
		/// <summary>
		/// Holds what RyForm.GetActiveWindow returns when this form's handle is created. It is
		/// taken before the base handler runs, and InitForm uses it when GetParent gives no parent.
		/// </summary>
		IntPtr ActiveHandle = IntPtr.Zero;
		/// <summary>
		/// 打开时间
		/// </summary>
		public DateTime OpenTime { get; private set; } = DateTime.MinValue;
		/// <summary>
		/// 是否记录窗口使用情况
		/// </summary>
		[Description("是否记录使用情况")]
		public bool RecordUseTime { get; set; } = true;
		/// <summary>
		/// This is the id returned by SkinForms.DoMon.InitForm. It stays 0 if RecordUseTime was
		/// false when InitForm ran.
		/// </summary>
		int mondb_id = 0;
		private System.ComponentModel.IContainer components = null;
		public SKinForm()
		{
			InitializeComponent();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (!DesignMode)
			{
				InitForm();
			}
		}
		protected override void OnHandleCreated(EventArgs e)
		{
			ActiveHandle = RyForm.GetActiveWindow();
			base.OnHandleCreated(e);
		}
		/// <summary>
		/// The argument is ignored. The constructor lets ShowForm, ShowDialogForm and ShowFormOne
		/// build the type with a string[] through Activator.
		/// </summary>
		public SKinForm(string[] args)
		{
			InitializeComponent();
			if (!DesignMode)
			{
				XTheme = SkinSetting.FormSkin;
			}
		}
		public SKinForm(string arg)
		{
			InitializeComponent();
			if (!DesignMode)
			{
				XTheme = SkinSetting.FormSkin;
			}
		}
		void InitForm()
		{
			OpenTime = DateTime.Now;
			if (!DesignMode)
			{
				XTheme = SkinSetting.FormSkin;
			}
			// Windows embedded in another control keep their position. Only a top-level form is
			// placed here.
			if (Parent == null)
			{
				if (this.StartPosition == System.Windows.Forms.FormStartPosition.CenterParent)
				{
					IntPtr parent = WinAPI.User32.GetParent(Handle);
					if (parent == IntPtr.Zero)
					{
						parent = ActiveHandle;
					}
					// Looks for the open form whose handle equals the parent handle. If none
					// matches, the window stays where Windows put it.
					FormCollection fc = Application.OpenForms;
					for (int i = 0; i < fc.Count; i++)
					{
						if (fc[i].InvokeRequired)
						{
							bool isParent = false;
							// Handle is read on the owning thread of a form from another thread.
							// Invoke blocks until that read finishes, so isParent and i are
							// settled before the check.
							fc[i].Invoke(new Action(() =>
							{
								if (fc[i].Handle == parent)
								{
									isParent = true;
								}
							}));
							if (isParent)
							{
								ShowInCenter(fc[i]);
								break;
							}
						}
						else
						{
							if (fc[i].Handle == parent)
							{
								ShowInCenter(fc[i]);
								break;
							}
						}
					}
				}
				else if (this.StartPosition == System.Windows.Forms.FormStartPosition.CenterScreen)
				{
					ShowInCenter(null);
				}
			}

			if (RecordUseTime)
				mondb_id = SkinForms.DoMon.InitForm(this);
		}

		/// <summary>
		/// 在指定窗口中央打开
		/// </summary>
		/// <param name="parent"></param>
		public void ShowInCenter(Form parent)
		{
			ShowInCenter(this, parent);
		}
		/// <summary>
		/// 在指定窗口中央打开
		/// </summary>
		/// <param name="CurForm"></param>
		/// <param name="parent"></param>
		public static void ShowInCenter(Form CurForm, Form parent)
		{
			CurForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
			CurForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Screen screen = Screen.FromControl(CurForm);
			if (parent == null)
			{
				// Centres on the screen's working area, its X/Y offset included.
				CurForm.Location = new Point(screen.WorkingArea.X + (screen.WorkingArea.Width - CurForm.Width) / 2, screen.WorkingArea.Y + (screen.WorkingArea.Height - CurForm.Height) / 2);
			}
			else
			{
				if (parent.WindowState == System.Windows.Forms.FormWindowState.Minimized || parent.Visible == false)
				{
					CurForm.Location = new Point(screen.WorkingArea.X + (screen.WorkingArea.Width - CurForm.Width) / 2, screen.WorkingArea.Y + (screen.WorkingArea.Height - CurForm.Height) / 2);
				}
				else
				{
					// For example, parent Left 100 and Width 800 with a child 400 wide gives X =
					// 100 + 200 = 300.
					int X = parent.Left + ((parent.Width - CurForm.Width) / 2);
					int Y = parent.Top + ((parent.Height - CurForm.Height) / 2);
					// Clamps to the right and bottom working-area edges first, then to the left and
					// top ones, so a window larger than the screen ends up pinned at the top left.
					// Example: parent at X=100, width 400, child width 600 gives the working area's
					// left edge after clamping.
					if (X + CurForm.Width > screen.WorkingArea.X + screen.WorkingArea.Width)
					{
						X = screen.WorkingArea.X + screen.WorkingArea.Width - CurForm.Width;
					}

					if (Y + CurForm.Height > screen.WorkingArea.Y + screen.WorkingArea.Height)
					{
						Y = screen.WorkingArea.Y + screen.WorkingArea.Height - CurForm.Height;
					}

					if (X < screen.WorkingArea.X)
					{
						X = screen.WorkingArea.X;
					}

					if (Y < screen.WorkingArea.Y)
					{
						Y = screen.WorkingArea.Y;
					}

					CurForm.Location = new Point(X, Y);
				}
			}
		}
		/// <summary>
		/// 表单置前
		/// </summary>
		public void ActiveSkinForm()
		{
			RyForm.BringToTop(Handle);
			RyForm.SetActiveWindow(Handle);
		}
		/// <summary>
		/// 创建子窗口
		/// </summary>
		/// <param name="type"></param>
		public static void ShowForm(Type type)
		{
			// The type must derive from SKinForm, or the cast throws. It also needs a matching
			// constructor, or Activator throws. The window is shown modeless and is not disposed
			// here.
			SKinForm win = (SKinForm)Activator.CreateInstance(type);
			win.Show();
		}
		public static void ShowForm(Type type, string arg)
		{
			SKinForm win = (SKinForm)Activator.CreateInstance(type, arg);
			win.Show();
		}
		public static void ShowForm(Type type, string[] arg)
		{
			// Wrapping the array in object[] passes it as one string[] argument. Without the
			// wrapper, its items would be taken as separate constructor arguments.
			SKinForm win = (SKinForm)Activator.CreateInstance(type, new object[] { arg });
			win.Show();
		}

		/// <summary>
		/// ShowDialog blocks until the window closes. A modal form is not disposed on close, so
		/// Dispose follows.
		/// </summary>
		public static void ShowDialogForm(Type type, string[] arg)
		{
			SKinForm win = (SKinForm)Activator.CreateInstance(type, new object[] { arg });
			win.ShowDialog();
			win.Dispose();
		}

		public static void ShowFormOne(Form parent, Type type)
		{
			ShowFormOne(parent, type, null);
		}
		/// <summary>
		/// Only a form whose exact type equals type counts, so subclasses do not match, and only
		/// the first match is handled. For example, arguments ["a","b"] are sent as
		/// {"arg_0":"a","arg_1":"b"} with MSG_RevPram. The sender handle is zero when parent is
		/// null. Without a match, a new instance is created through the parameterless constructor
		/// or the string[] one.
		/// </summary>
		public static void ShowFormOne(Form parent, Type type, string[] arg)
		{
			FormCollection fc = Application.OpenForms;
			for (int i = 0; i < fc.Count; i++)
			{
				if (fc[i].GetType() == type)
				{
					if (arg != null)
					{
						JObject pram = new JObject();
						for (int j = 0; j < arg.Length; j++)
						{
							pram.Add("arg_" + j, arg[j]);
						}
						MyDb.CalviLia.SendMsg(parent == null ? IntPtr.Zero : parent.Handle, fc[i].Handle, MSG_RevPram, pram.ToString());
					}

					if (fc[i] is SKinForm)
					{
						SKinForm win = (SKinForm)fc[i];
						win.ShowInCenter(parent);
						win.ActiveSkinForm();
						win.Show();
					}
					else
					{
						ShowInCenter(fc[i], parent);
						RyForm.BringToTop(fc[i].Handle);
						fc[i].Show();
					}
					return;
				}
			}

			Form win1;
			if (arg == null)
			{
				win1 = (Form)Activator.CreateInstance(type);
			}
			else
			{
				win1 = (Form)Activator.CreateInstance(type, new object[] { arg });
			}

			// The constructor may have closed and disposed the window already; it has no handle then.
			if (win1.IsDisposed) return;
			ShowInCenter(win1, parent);
			RyForm.BringToTop(win1.Handle);
			RyForm.SetActiveWindow(win1.Handle);
			try
			{
				if (win1.IsDisposed == false)
					win1.Show();
			}
			catch
			{
			}
		}
		private void SKinForm_Load(object sender, EventArgs e)
		{
		}
		private void SKinForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (RecordUseTime)
			{
				// The threshold is 30 seconds from OpenTime. Closing after 20 seconds calls DelId
				// with the id, and closing after 45 seconds calls CloseForm.
				if (OpenTime.AddSeconds(30) > DateTime.Now)
				{
					SkinForms.DoMon.DelId(mondb_id);
				}
				else
				{
					SkinForms.DoMon.CloseForm(mondb_id);
				}
			}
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
			// SKinForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(594, 521);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "SKinForm";
			this.Text = "";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SKinForm_FormClosed);
			this.Load += new System.EventHandler(this.SKinForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
