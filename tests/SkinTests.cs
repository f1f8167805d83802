/*
 * Tests the skinned-window library on TestEnv's single UI thread. It covers loading a JSON skin
 * into the shared theme, centring and showing SKinForm windows, the tab and MDI hosts, the use
 * records a window writes, and the message, input and text dialogs. Each test instance gets its
 * own temp folder, and the constructor points RySet's settings connection and user database folder
 * at it. Dispose closes every open form on the UI thread, resets the shared theme, restores both
 * settings and deletes the folder. Records counts rows of FormMon.dat in that folder, and Modal
 * drives a blocking dialog from a timer that finds it once shown and presses its buttons.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using FennoNo;
using galleDex.SQLiteTables;
using MGdu.WinFormUI;
using quadaDex;
using quadaDex.Config;
using quadaDexDb;
using ryControls;
using Xunit;

namespace Tests
{
    /// <summary>A skinned window as a program would derive one, with each constructor the Show helpers use.</summary>
    public class ArgSkinForm : SKinForm
    {
        /// <summary>
        /// Shows which constructor built the window: "none", the single argument, or the arguments
        /// joined by commas.
        /// </summary>
        public string Got = "none";
        /// <summary>
        /// A fixed 300×200 size keeps the arithmetic of the centring checks predictable.
        /// </summary>
        public ArgSkinForm() { Size = new Size(300, 200); }
        public ArgSkinForm(string arg) : base(arg) { Got = arg; Size = new Size(300, 200); }
        public ArgSkinForm(string[] args) : base(args) { Got = string.Join(",", args); Size = new Size(300, 200); }
    }

    /// <summary>A skinned window whose constructor closes and disposes it.</summary>
    public class DisposedSkinForm : SKinForm
    {
        /// <summary>
        /// ShowFormOne has to notice the disposed instance and not show it.
        /// </summary>
        public DisposedSkinForm() { Dispose(); }
    }

    /// <summary>
    /// The skin file, the skinned window, the tab and MDI hosts, the message box, the input
    /// box and the text dialog, run under Xvfb on the one UI thread.
    /// </summary>
    public class SkinTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's database files apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "skintests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so that Dispose can put the shared settings back for later tests.
        /// </summary>
        readonly string oldConn = RySet.DbConn, oldFolder = RySet.UserDbFolderPath;

        public SkinTests()
        {
            Directory.CreateDirectory(dir);
            // The same path-then-"|" form of connection text that Records passes to
            // SQLiteDataProvider.
            RySet.DbConn = dir + "\\set.db|";
            RySet.UserDbFolderPath = dir;
        }

        /// <summary>
        /// Forms are closed on the UI thread that owns them before the folder is deleted, and a
        /// delete that fails is ignored so it can't fail the test.
        /// </summary>
        public void Dispose()
        {
            TestEnv.Ui(() =>
            {
                // ToList copies the list first, since closing a form removes it from OpenForms.
                foreach (var f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            });
            // The theme is static, so a test that swaps or edits it would otherwise carry over
            // into the next.
            SkinSetting.FormSkin = new ThemeForm();
            RySet.DbConn = oldConn;
            RySet.UserDbFolderPath = oldFolder;
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// Counts FormMon rows matching a raw SQL condition, or all rows by default, in the
        /// use-record file of this test's folder.
        /// </summary>
        int Records(string where = "1=1")
        {
            IDbInterface db = new SQLiteDataProvider();
            db.ConnDb(dir + "\\FormMon.dat|");
            var ds = db.ReadData("select count(*) from FormMon where " + where);
            db.Free();
            // The single cell of the count query, converted with ToInt.
            return ds.Tables[0].Rows[0][0].ToInt();
        }

        /// <summary>
        /// Runs show (which opens a dialog of type T and blocks), and once the dialog is visible hands
        /// it to act, which closes it through its own buttons. A dialog left open is closed after 5 s.
        /// </summary>
        static DialogResult Modal<T>(Func<DialogResult> show, Action<T> act) where T : Form
        {
            Exception err = null;
            T dlg = null;
            var stop = DateTime.MaxValue;
            // A Windows Forms timer ticks on the thread that created it and keeps ticking inside
            // the message loop that show runs while blocked, so Modal must be called on the UI
            // thread.
            var timer = new Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                // Until the dialog is found, each tick looks for a visible form of type T; once it
                // is found, act runs once and the five-second limit starts.
                if (dlg == null)
                {
                    dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (dlg == null) return;
                    stop = DateTime.Now.AddSeconds(5);
                    // If act throws, its error is kept and the dialog is closed so that show
                    // returns instead of blocking.
                    try { act(dlg); } catch (Exception ex) { err = ex; dlg.Close(); }
                }
                else if (DateTime.Now > stop && !dlg.IsDisposed && dlg.Visible)
                {
                    // Past the limit, a dialog still visible is closed with an error, and ??=
                    // keeps any error that act already raised.
                    err ??= new Exception("the dialog stayed open");
                    dlg.Close();
                }
            };
            timer.Start();
            DialogResult r;
            // The timer is disposed even when show throws, so it can't act on a later dialog.
            try { r = show(); } finally { timer.Dispose(); }
            // Rethrown with its original stack trace once show has returned.
            if (err != null) ExceptionDispatchInfo.Capture(err).Throw();
            return r;
        }

        /// <summary>
        /// Finds the button by control name anywhere in the form's tree and clicks it; a name that
        /// isn't found throws.
        /// </summary>
        static void Click(Control form, string name) => ((Button)form.Controls.Find(name, true)[0]).PerformClick();

        [Fact]
        public void LoadSkin_MissingFileSetsBoxColours_NoSkinNodeChangesNothing_KeysApply()
        {
            // The same ThemeForm instance becomes the shared skin, so LoadSkin's changes show
            // through skin.
            var skin = SkinSetting.FormSkin = new ThemeForm();
            skin.CloseBoxColor = null;
            // A missing file still fills in the box colours left null, for example the close box's
            // hover back colour of (217, 71, 71).
            SkinSetting.LoadSkin(Path.Combine(dir, "none.json"));
            Assert.Equal(Color.FromArgb(217, 71, 71), skin.CloseBoxColor.BackColorHover);
            Assert.Equal(Color.Gray, skin.MinBoxColor.ForeColorNormal);

            // A file without a "skin" node leaves even the boxes as they were.
            skin.CloseBoxColor = null;
            skin.CaptionHeight = 33;
            File.WriteAllText(Path.Combine(dir, "other.json"), "{\"theme\":{\"CaptionHeight\":\"40\"}}");
            SkinSetting.LoadSkin(Path.Combine(dir, "other.json"));
            Assert.Null(skin.CloseBoxColor);
            Assert.Equal(33, skin.CaptionHeight);

            var oldBack = skin.FormBackColor;
            // closeForeColor is static on SkinSetting and the file sets it to Red, so the finally
            // puts it back.
            var oldClose = SkinSetting.closeForeColor;
            try
            {
                File.WriteAllText(Path.Combine(dir, "skin.json"), "{\"skin\":{\"CaptionHeight\":\"30\",\"CaptionTextColor\":\"#438BDD\"," +
                    "\"IconSize\":\"24\",\"closeForeColor\":\"Red\",\"ShowShadow\":\"true\",\"FormBackColor\":\"not a colour\",\"BorderWidth\":\"wide\"}}");
                SkinSetting.LoadSkin(Path.Combine(dir, "skin.json"));
                Assert.Equal(30, skin.CaptionHeight);
                // "#438BDD" reads as 0x43, 0x8B, 0xDD = (67, 139, 221); ToArgb compares only the
                // value, since Color equality also compares names.
                Assert.Equal(Color.FromArgb(67, 139, 221).ToArgb(), skin.CaptionTextColor.ToArgb());
                // One IconSize number gives a square size.
                Assert.Equal(new Size(24, 24), skin.IconSize);
                Assert.True(skin.ShowShadow);
                // The static closeForeColor from the file shows up as the close box's pressed fore
                // colour.
                Assert.Equal(Color.Red.ToArgb(), skin.CloseBoxColor.ForeColorPressed.ToArgb());
                // Values that don't parse, "not a colour" and "wide", leave FormBackColor as it
                // was and BorderWidth at 1.
                Assert.Equal(oldBack, skin.FormBackColor);
                Assert.Equal(1, skin.BorderWidth);
            }
            finally { SkinSetting.closeForeColor = oldClose; }
        }

        [Fact]
        public void SKinForm_TakesThemeAndCentresOnScreenOrActiveParent()
        {
            TestEnv.Ui(() =>
            {
                var wa = Screen.PrimaryScreen.WorkingArea;
                var f = new ArgSkinForm { StartPosition = FormStartPosition.CenterScreen, RecordUseTime = false };
                f.Show();
                Assert.Same(SkinSetting.FormSkin, f.XTheme);
                // Centred in the working area: with a 1024×768 area, the 300×200 form lands at
                // ((1024-300)/2, (768-200)/2) = (362, 284).
                Assert.Equal(new Point((wa.Width - f.Width) / 2, (wa.Height - f.Height) / 2), f.Location);
                f.Close();

                var parent = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(100, 120, 600, 400) };
                parent.Show();
                // The parent must hold the focus, since CenterParent centres on the active form.
                Assert.True(TestEnv.PumpUntil(() => parent.ContainsFocus));
                var c = new ArgSkinForm { StartPosition = FormStartPosition.CenterParent, RecordUseTime = false };
                c.Show();
                // Here that is (100 + (600-300)/2, 120 + (400-200)/2) = (250, 220).
                Assert.Equal(new Point(100 + (600 - c.Width) / 2, 120 + (400 - c.Height) / 2), c.Location);

                // Clamped to the working area's right and bottom edges, then to zero.
                parent.Bounds = new Rectangle(wa.Right - 100, wa.Bottom - 50, 200, 100);
                c.ShowInCenter(parent);
                // A parent near the bottom-right corner would push the window past the edges, so
                // it is pulled back to end at wa.Right and wa.Bottom.
                Assert.Equal(new Point(wa.Right - c.Width, wa.Bottom - c.Height), c.Location);
                parent.Bounds = new Rectangle(0, 0, 100, 100);
                c.ShowInCenter(parent);
                // A 100×100 parent at the origin gives ((100-300)/2, (100-200)/2) = (-100, -50),
                // which is raised to (0, 0).
                Assert.Equal(Point.Empty, c.Location);
                // A hidden parent gives the screen's centre.
                parent.Hide();
                c.ShowInCenter(parent);
                Assert.Equal(new Point((wa.Width - c.Width) / 2, (wa.Height - c.Height) / 2), c.Location);
                c.Close();
                parent.Close();
            });
        }

        [Fact]
        public void ShowForm_AndShowDialogForm_PassTheirArguments()
        {
            TestEnv.Ui(() =>
            {
                // ShowForm picks the constructor by the arguments given: none, one string, or a
                // string array.
                SKinForm.ShowForm(typeof(ArgSkinForm));
                SKinForm.ShowForm(typeof(ArgSkinForm), "one");
                SKinForm.ShowForm(typeof(ArgSkinForm), new[] { "a", "b" });
                var open = Application.OpenForms.OfType<ArgSkinForm>().Select(f => f.Got).ToList();
                Assert.Equal(new[] { "none", "one", "a,b" }, open);
                foreach (var f in Application.OpenForms.OfType<ArgSkinForm>().ToList()) f.Close();

                ArgSkinForm shown = null;
                // ShowDialogForm blocks, so Modal catches the dialog and closes it; the lambda
                // returns None because the call's own result isn't needed.
                Modal<ArgSkinForm>(() => { SKinForm.ShowDialogForm(typeof(ArgSkinForm), new[] { "x" }); return DialogResult.None; },
                    d => { shown = d; d.Close(); });
                Assert.Equal("x", shown.Got);
                // A dialog opened this way is disposed once it is closed.
                Assert.True(shown.IsDisposed);
            });
        }

        [Fact]
        public void ShowFormOne_KeepsOneWindowPerType()
        {
            TestEnv.Ui(() =>
            {
                var parent = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(50, 50, 700, 500) };
                parent.Show();
                SKinForm.ShowFormOne(parent, typeof(ArgSkinForm));
                var first = Application.OpenForms.OfType<ArgSkinForm>().Single();
                // Centred on the parent: (50 + (700-300)/2, 50 + (500-200)/2) = (250, 200).
                var centre = new Point(50 + (700 - first.Width) / 2, 50 + (500 - first.Height) / 2);
                Assert.Equal(centre, first.Location);
                // Moved and hidden so that the next call has to show and re-centre it.
                first.Location = new Point(0, 0);
                first.Hide();

                // An open one is shown again, centred and given the focus; no second is made.
                SKinForm.ShowFormOne(parent, typeof(ArgSkinForm));
                Assert.Same(first, Application.OpenForms.OfType<ArgSkinForm>().Single());
                Assert.True(first.Visible);
                Assert.Equal(centre, first.Location);
                Assert.True(TestEnv.PumpUntil(() => first.ContainsFocus));

                // A window whose constructor disposed it is not shown.
                SKinForm.ShowFormOne(parent, typeof(DisposedSkinForm));
                Assert.Empty(Application.OpenForms.OfType<DisposedSkinForm>());

                // A plain form already open (the parent) is brought forward, not made again.
                parent.Hide();
                // With a null parent and the plain Form type, the open parent itself counts as the
                // existing window.
                SKinForm.ShowFormOne(null, typeof(Form));
                Assert.True(parent.Visible);
                Assert.Single(Application.OpenForms.Cast<Form>().Where(f => f.GetType() == typeof(Form)));
            });
        }

        [Fact]
        public void UseRecords_ShortUseIsDeleted_LongerUseGetsCloseTime()
        {
            TestEnv.Ui(() =>
            {
                var f = new ArgSkinForm { Text = "quick" };
                f.Show();
                // Showing a window inserts its use record with CloseTime still null.
                Assert.Equal(1, Records("Title='quick' and CloseTime is null"));
                f.Close();
                // A window closed almost at once has its record deleted.
                Assert.Equal(0, Records());

                var g = new ArgSkinForm { Text = "long" };
                g.Show();
                // Moves OpenTime 31 s back through reflection so that closing counts as a longer
                // use.
                typeof(SKinForm).GetProperty("OpenTime").SetValue(g, DateTime.Now.AddSeconds(-31));
                g.Close();
                // A kept record gets its close time, the title and the window's full type name.
                Assert.Equal(1, Records("Title='long' and CloseTime is not null and FormName='" + typeof(ArgSkinForm).FullName + "'"));
            });
        }

        [Fact]
        public void UseRecords_KeepOutOfTheSettingsFile()
        {
            // Showing and closing a window leaves the settings database without this name, so it
            // still reads as the default given.
            TestEnv.Ui(() => { var f = new ArgSkinForm(); f.Show(); f.Close(); });
            // As the backend-account dialog does: read on load, store on 保存.
            Assert.Equal("(default)", DbOp.GetValueByName(RySet.DbConn, "last.user", TableSet.TableName, "(default)"));
            // SetSysNameValue returns 1 when it stores the value, which then reads back.
            Assert.Equal(1, DbOp.SetSysNameValue(RySet.DbConn, "last.user", "zhang", TableSet.TableName));
            Assert.Equal("zhang", DbOp.GetValueByName(RySet.DbConn, "last.user", TableSet.TableName, "(default)"));
        }

        [Fact]
        public void SKinTabForm_HostsEachFormInATab_ShownOnFirstSelect()
        {
            TestEnv.Ui(() =>
            {
                var kids = Enumerable.Range(1, 3).Select(i => new Form { Text = "kid" + i }).ToList();
                var host = new SKinTabForm { Text = "tabs", TabForms = kids };
                host.Show();
                var tabs = host.Controls.OfType<ChromeTabControl>().Single();
                // Each tab's text is the child's title padded with four spaces.
                Assert.Equal(new[] { "kid1    ", "kid2    ", "kid3    " }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.True(kids[0].Visible);
                // Only the selected page's child is shown; the others wait for their first
                // selection.
                Assert.False(kids[2].Visible);
                Assert.Same(tabs.TabPages[2], kids[2].Parent);
                // Each child is parented to its page and sized to the page's client area.
                Assert.Equal(tabs.TabPages[0].ClientSize, kids[0].Size);

                tabs.SelectedIndex = 2;
                Assert.True(kids[2].Visible);
                kids[1].Enabled = false;
                // Disabling a child disables the host with it.
                Assert.False(host.Enabled);
                // Both are set back to enabled before the host is closed.
                host.Enabled = kids[1].Enabled = true;

                host.Close();
                // Closing the host disposes every child.
                Assert.All(kids, k => Assert.True(k.IsDisposed));
                // Open for under a minute: no use record is left.
                Assert.Equal(0, Records());

                // An index set before the first Show selects that page.
                var second = new SKinTabForm { TabForms = { new Form(), new Form() }, SelectedIndex = 1 };
                second.Show();
                Assert.Equal(1, second.Controls.OfType<ChromeTabControl>().Single().SelectedIndex);
                second.Close();
            });
        }

        [Fact]
        public void SkinMdiForm_OpensEachFormAsMaximisedChild_BelowBarAndTopPanel()
        {
            TestEnv.Ui(() =>
            {
                var kids = new[] { new Form { Text = "m1" }, new Form { Text = "m2" } };
                var host = new SkinMdiForm { Size = new Size(800, 600) };
                var panel = new Panel { Height = 30, Location = new Point(1, 27), Width = 790 };
                host.Controls.Add(panel);
                host.TopPanel = panel;
                host.MdiForms.AddRange(kids);
                host.Show();
                // The children open only once messages are pumped after Show.
                Assert.True(TestEnv.PumpUntil(() => host.MdiChildren.Length == 2));
                Assert.All(kids, k => Assert.Same(host, k.MdiParent));
                Assert.Same(kids[0], host.ActiveMdiChild);
                Assert.Equal(FormWindowState.Maximized, kids[0].WindowState);

                var theme = host.XTheme;
                // The panel sits at Y 27 (1 + 26) and is 30 high, so the tab bar starts at its
                // bottom, 57.
                Assert.Equal(1 + 26 + 30, theme.Mdi_BarMargin.Top);
                Assert.Equal(theme.Mdi_BarMargin.Top, host.MdiBarBounds.Top);
                var client = host.Controls.OfType<MdiClient>().Single();
                // The MDI client sits under the tab bar, for example at (1, 57 + Mdi_TabHeight),
                // and is as wide as the panel.
                Assert.Equal(new Point(panel.Left, panel.Bottom + theme.Mdi_TabHeight), client.Location);
                Assert.Equal(panel.Width, client.Width);
                host.Close();
            });
        }

        /// <summary>
        /// btnYes is the first button whatever its caption, and btnCancel gives Cancel, or No for
        /// YesNo.
        /// </summary>
        [Theory]
        [InlineData(MessageBoxButtons.OK, "btnYes", DialogResult.OK)]
        [InlineData(MessageBoxButtons.OKCancel, "btnYes", DialogResult.OK)]
        [InlineData(MessageBoxButtons.OKCancel, "btnCancel", DialogResult.Cancel)]
        [InlineData(MessageBoxButtons.YesNo, "btnYes", DialogResult.Yes)]
        [InlineData(MessageBoxButtons.YesNo, "btnCancel", DialogResult.No)]
        [InlineData(MessageBoxButtons.RetryCancel, "btnYes", DialogResult.Retry)]
        [InlineData(MessageBoxButtons.RetryCancel, "btnCancel", DialogResult.Cancel)]
        public void ShowMsg_ButtonSetsPlaceButtonsAndGiveResults(MessageBoxButtons set, string press, DialogResult expected)
        {
            TestEnv.Ui(() =>
            {
                var r = Modal<FrmMessageBox>(() => Msg.ShowMsg("第一行\n第二行", "标题", set), d =>
                {
                    Assert.Equal("标题", d.Text);
                    // Each of the two lines gets Font.Height plus 5 pixels, so a 17-pixel font
                    // gives 2 × 22 = 44.
                    Assert.Equal(2 * (d.lblMsg.Font.Height + 5), d.lblMsg.Height);
                    var b = d.btnYes.Size;
                    // The bottom-right corner, 8 pixels in from each edge.
                    var corner = new Point(d.ClientSize.Width - b.Width - 8, d.ClientSize.Height - b.Height - 8);
                    if (set == MessageBoxButtons.OK)
                    {
                        Assert.Equal(corner, d.btnYes.Location);
                        Assert.False(d.btnCancel.Visible);
                    }
                    else
                    {
                        Assert.Equal(corner, d.btnCancel.Location);
                        // With two buttons, btnCancel takes the corner and btnYes sits one button
                        // width plus 8 pixels to its left.
                        Assert.Equal(new Point(corner.X - b.Width - 8, corner.Y), d.btnYes.Location);
                        Assert.Equal(set == MessageBoxButtons.RetryCancel ? "重试" : "确定", d.btnYes.Text);
                    }
                    // Clicking ends the dialog, and Modal returns its result.
                    Click(d, press);
                });
                Assert.Equal(expected, r);
            });
        }

        [Fact]
        public void ShowMsg_CentresOnTheActiveFormElseOnTheScreen()
        {
            TestEnv.Ui(() =>
            {
                var wa = Screen.PrimaryScreen.WorkingArea;
                Rectangle at = Rectangle.Empty;
                Modal<FrmMessageBox>(() => Msg.ShowMsg("x", "t"), d => { at = d.Bounds; Click(d, "btnYes"); });
                // With no active form, the box is centred on the working area.
                Assert.Equal(new Point((wa.Width - at.Width) / 2, (wa.Height - at.Height) / 2), at.Location);

                var parent = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(100, 100, 800, 600) };
                parent.Show();
                Assert.True(TestEnv.PumpUntil(() => parent.ContainsFocus));
                Modal<FrmMessageBox>(() => Msg.ShowMsg("x", "t", MessageBoxButtons.OKCancel), d => { at = d.Bounds; Click(d, "btnCancel"); });
                // An active 800×600 parent at (100, 100) has the box centred on it.
                Assert.Equal(new Point(100 + (800 - at.Width) / 2, 100 + (600 - at.Height) / 2), at.Location);
                parent.Close();
            });
        }

        [Fact]
        public void InputBox_OkHandsResultThroughModalForm()
        {
            TestEnv.Ui(() =>
            {
                var mr = new ModalForm();
                var box = new FrmInputBox { mr = mr };
                // The timer fills in the name and presses OK from inside the blocking ShowDialog.
                var r = Modal<FrmInputBox>(() => box.ShowDialog(), d => { d.TxtName.Text = "新名字"; Click(d, "BtnOK"); });
                Assert.Equal(DialogResult.OK, r);
                // The result is also handed to the ModalForm set in mr.
                Assert.Equal(DialogResult.OK, mr.DialogResult);
                // ShowDialog closes without disposing, so the text can still be read afterwards,
                // and Dispose is called by hand.
                Assert.Equal("新名字", box.TxtName.Text);
                box.Dispose();
            });
        }

        [Fact]
        public void TextDialog_SaveReturnsOk()
        {
            TestEnv.Ui(() =>
            {
                var dlg = new FrmText();
                var r = Modal<FrmText>(() => dlg.ShowDialog(), d => { d.RtText.Text = "line1\nline2"; Click(d, "BtnOK"); });
                Assert.Equal(DialogResult.OK, r);
                // Line breaks typed into RtText survive the dialog.
                Assert.Equal("line1\nline2", dlg.RtText.Text);
                dlg.Dispose();
            });
        }
    }
}
