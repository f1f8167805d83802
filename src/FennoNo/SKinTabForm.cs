/*
 * A window that hosts several existing forms, one per ChromeTabControl page. Callers fill
 * TabForms, and optionally SelectedIndex, before Load. Load then embeds each form in a new page
 * with RyForm.SetParentWin, shows only the selected one and fits them all to their pages.
 * Selecting a tab activates and shows the form at the same index. A hosted form's Enabled state is
 * copied onto this window. Closing closes every hosted form. The constructors register with
 * SkinForms.DoMon, and the 60-second rule on close decides between DelId and CloseForm.
 */
using quadaDex;
using ryControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace FennoNo
{
	[ComVisible(true)]
	public class SKinTabForm : SKinForm
	{
		/// <summary>
		/// Hides SKinForm.OpenTime and is set in the constructor. The base class keeps its own
		/// value, set in InitForm.
		/// </summary>
		public DateTime OpenTime { get; private set; } = DateTime.MinValue;
		private ChromeTabControl chromeTabControl1;
		/// <summary>
		/// Must be filled before Load. Forms added later get no page, and ReizeUI then skips all
		/// resizing because the counts differ.
		/// </summary>
		public List<Form> TabForms { get; set; } = new List<Form>();

		int _SelectedIndex = 0;
		public int SelectedIndex
		{
			get => _SelectedIndex;
			// The value is always stored but only reaches the control once that page exists.
			// Before Load there are no pages, and Load applies it again.
			set
			{
				_SelectedIndex = value;
				if (chromeTabControl1.TabPages.Count > _SelectedIndex)
				{
					chromeTabControl1.SelectedIndex = _SelectedIndex;
				}
			}
		}
		/// <summary>
		/// A separate id from the base class's private mondb_id, and only it is settled by this
		/// class's FormClosed handler.
		/// </summary>
		int mondb_id = 0;
		private System.ComponentModel.IContainer components = null;
		public SKinTabForm()
		{
			OpenTime = DateTime.Now;
			InitializeComponent();
			this.Resize += TabControl1_Resize;
			// Replaces the Fixed size mode set in InitializeComponent.
			chromeTabControl1.SizeMode = TabSizeMode.Normal;
			chromeTabControl1.SelectedIndexChanged += TabControl1_SelectedIndexChanged;
			mondb_id = SkinForms.DoMon.InitForm(this);
		}
		public SKinTabForm(string[] args)
		{
			OpenTime = DateTime.Now;
			InitializeComponent();
			this.Resize += TabControl1_Resize;
			chromeTabControl1.SizeMode = TabSizeMode.Normal;
			chromeTabControl1.SelectedIndexChanged += TabControl1_SelectedIndexChanged;
			mondb_id = SkinForms.DoMon.InitForm(this);
		}
		private void SKinTabForm_Load(object sender, EventArgs e)
		{
			for (int i = 0; i < TabForms.Count; i++)
			{
				Form form1 = TabForms[i];
				form1.EnabledChanged += Item_EnabledChanged;
				TabPage pg = new TabPage()
				{
					Text = form1.Text + "    ",
					BackColor = SystemColors.Window
				};
				RyForm.SetParentWin(form1, pg);
				chromeTabControl1.TabPages.Add(pg);
				// Only the selected form is shown now. The others are shown when their tab is
				// first selected.
				if (i == _SelectedIndex)
				{
					form1.Show();
				}
			}
			// The page of the remembered index is selected once the pages exist.
			SelectedIndex = _SelectedIndex;
			ReizeUI();
		}
		private void Item_EnabledChanged(object sender, EventArgs e)
		{
			this.Enabled = ((Form)sender).Enabled;
		}
		private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Pages were added in TabForms order, so the tab index maps directly to the hosted
			// form.
			TabForms[chromeTabControl1.SelectedIndex].Activate();
			TabForms[chromeTabControl1.SelectedIndex].Show();
		}
		private void TabControl1_Resize(object sender, EventArgs e)
		{
			ReizeUI();
		}
		void ReizeUI()
		{
			// Resizes before Load, or with a form lacking a page, do nothing. For example, 3 forms
			// and 2 pages return at once.
			if (chromeTabControl1.TabPages.Count != TabForms.Count)
			{
				return;
			}
			for (int i = 0; i < TabForms.Count; i++)
			{
				Form form1 = TabForms[i];
				RyForm.ResizeWin(form1, chromeTabControl1.TabPages[i]);
			}
		}

		private void SKinTabForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			for (int i = 0; i < TabForms.Count; i++)
			{
				Form form1 = TabForms[i];
				form1.Close();
			}
		}

		private void SKinTabForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Uses a 60-second threshold, where SKinForm uses 30.
			if (OpenTime.AddSeconds(60) > DateTime.Now)
			{
				SkinForms.DoMon.DelId(mondb_id);
			}
			else
			{
				SkinForms.DoMon.CloseForm(mondb_id);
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
			this.chromeTabControl1 = new ryControls.ChromeTabControl();
			this.SuspendLayout();
			// 
			// chromeTabControl1
			// 
			this.chromeTabControl1.AllowDragTab = false;
			this.chromeTabControl1.BackTabPageImage = null;
			this.chromeTabControl1.Cursor = System.Windows.Forms.Cursors.Default;
			this.chromeTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chromeTabControl1.ItemSize = new System.Drawing.Size(200, 25);
			this.chromeTabControl1.Location = new System.Drawing.Point(3, 29);
			this.chromeTabControl1.Name = "chromeTabControl1";
			this.chromeTabControl1.Radius = 8;
			this.chromeTabControl1.SelectedIndex = 0;
			this.chromeTabControl1.ShowAddButton = false;
			this.chromeTabControl1.ShowCloseButton = false;
			this.chromeTabControl1.Size = new System.Drawing.Size(588, 489);
			this.chromeTabControl1.SizeMode = TabSizeMode.Fixed;
			this.chromeTabControl1.TabContextMenuStrip = null;
			this.chromeTabControl1.TabIndex = 0;
			this.chromeTabControl1.TabMaxWidth = 200;
			this.chromeTabControl1.TabOffColorEnd = System.Drawing.Color.White;
			this.chromeTabControl1.TabOffColorStart = System.Drawing.Color.Linen;
			// 
			// SKinTabForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(594, 521);
			this.Controls.Add(this.chromeTabControl1);
			this.Name = "SKinTabForm";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SKinTabForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SKinTabForm_FormClosed);
			this.Load += new System.EventHandler(this.SKinTabForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
