/*
 * Drives the department picker and user picker through their own forms on the UI thread. It checks
 * which rows each list shows, how a pick or a check flows back into the host control's Text,
 * selectId and events, and how filters narrow the lists. The constructor sets the session: user me
 * plus the tag, in department d1, with d2 and d3 as group departments. It also inserts four
 * departments and five users whose names end in the tag, and assertions compare against tagged
 * names. Open puts a control on one host form and clicks its button. Click presses a form button
 * and waits for the picker to be disposed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using galleDex;
using mivoVio.admin;
using mivoVio.Controls;
using mivoVio.ProcessGroup;
using quadaDex;
using quadaDexDb;
using ryControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The department picker (DidSelect with frmDivision) and the user picker (UserSelect
    /// with frmUserList), opened from the control, picked and confirmed as a user would, against
    /// the SQL Server stand-in. Each test has departments of its own (random ids) and is a user
    /// of one of them, so other rows in the database stay outside its scope.
    /// </summary>
    public class PickerTests : IDisposable
    {
        /// <summary>
        /// One shared Random, since Random objects created close together on .NET Framework can get
        /// the same time-based seed.
        /// </summary>
        static readonly Random Rnd = new Random();
        /// <summary>
        /// Six hex characters appended to every id and name this test inserts.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly IDbInterface db = new SqlDataProvider();
        // d1 own department, d2 and d3 part-time ones, d4 outside
        readonly int d1, d2, d3, d4;
        Form host;

        public PickerTests()
        {
            Static_Config.Process_SQLCon = TestEnv.SqlCon;
            Assert.Equal(RESULT_PARA.CONN_OK, db.ConnDb(TestEnv.SqlCon));
            // d1 is 100000 plus a multiple of 10, and d2..d4 are the next three ids. For example,
            // Next giving 42 makes d1=100420 and d4=100423.
            d1 = 100000 + Rnd.Next(1000000) * 10; d2 = d1 + 1; d3 = d1 + 2; d4 = d1 + 3;
            Static_Config.MyAuthPrivate = new RyAuthority { UserId = "me" + tag, UserName = "我" + tag };
            Static_Config.DivisionDId_int = d1;
            // d2 and d3 are the group departments, and d4 is in neither list.
            Static_Config.DidGroups = d2 + "," + d3;
            // sortIndex sets list order: d4 0, d2 1, d3 2, d1 3. d2's empty backUrl is what
            // excludes it under OnlyHaveHt.
            Add("Division", "dId", d1, "Name", "本部" + tag, "backUrl", "http://127.0.0.1:1/", "sortIndex", 3);
            Add("Division", "dId", d2, "Name", "兼职" + tag, "backUrl", "", "sortIndex", 1);
            Add("Division", "dId", d3, "Name", "后台" + tag, "backUrl", "http://127.0.0.1:2/", "sortIndex", 2);
            Add("Division", "dId", d4, "Name", "他部" + tag, "backUrl", "http://127.0.0.1:3/", "sortIndex", 0);
            var t = DateTime.Now;
            // Online values 1, 0 and 2 show up as the status texts checked later. Keys hold
            // |-delimited categories for the check-box filters, and Des is the remark the search
            // box finds. u4 sits in d4, outside the scope, and u5 is disabled (last argument 0),
            // so neither appears in scoped lists.
            User("u1", "张", d1, 1, "|专题|", "编辑" + tag, t);
            User("u2", "李", d1, 0, "|资源|", "", t.AddMinutes(1));
            User("u3", "王", d2, 2, "|专题|报表|", "", t);
            User("u4", "赵", d4, 1, "|专题|", "", t);
            User("u5", "钱", d1, 1, "|专题|", "", t, 0);
        }

        public void Dispose()
        {
            db.Free();
            // The host form was created on the UI thread, so it is disposed there too.
            if (host != null) TestEnv.Ui(() => host.Dispose());
        }

        /// <summary>
        /// TestEnv.Insert takes alternating column names and values.
        /// </summary>
        void Add(string table, params object[] fields) => TestEnv.Insert(db, table, fields);

        void User(string id, string nick, int did, int online, string keys, string des, DateTime time, int enabled = 1) =>
            Add("users", "userId", id + tag, "nickname", nick + tag, "DivisionDId", did, "Online", online,
                "Keys", keys, "Des", des, "addTime", time, "Enabled", enabled);

        string U(string s) => s + tag;
        /// <summary>
        /// Joins tagged names with ";", the separator the controls put between several picks.
        /// </summary>
        string Us(params string[] s) => string.Join(";", s.Select(U));

        /// <summary>Shows the control on a form and clicks its pick button; the picker it opened.</summary>
        T Open<T>(DoubleText ctl) where T : Form
        {
            // Only the first call adds ctl to the host, so each test opens pickers from one
            // control.
            if (host == null)
            {
                host = new Form();
                host.Controls.Add(ctl);
                host.Show();
            }
            // The control's first Button is its pick button. PerformClick returns while the picker
            // stays open, so the picker is then found among the open forms.
            ctl.Controls.OfType<Button>().First().PerformClick();
            // Last takes the most recently opened picker of this type.
            var f = Application.OpenForms.OfType<T>().Last();
            TestEnv.PumpUntil(() => f.Visible);
            return f;
        }

        static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true)[0];

        static void Click(Form f, string button)
        {
            Find<Button>(f, button).PerformClick();
            // The button must close the picker; pumping stops once it is disposed.
            Assert.True(TestEnv.PumpUntil(() => f.IsDisposed));
        }

        static string[] Depts(frmDivision f) => Find<ListView>(f, "listView1").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

        static ListViewItem Dept(frmDivision f, string name) => Find<ListView>(f, "listView1").Items.Cast<ListViewItem>().Single(i => i.Text == name);

        static ObjectListView Olv(Form f) => Find<ObjectListView>(f, "objectListView1");

        /// <summary>The user column of the rows shown.</summary>
        static string[] Rows(Form f) => Olv(f).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();

        ListViewItem Row(Form f, string nick) => Olv(f).Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == U(nick));

        [Fact]
        public void DepartmentPicker_PickedRowComesBackInTheControl_EventOnlyWhenChanged() => TestEnv.Ui(() =>
        {
            var ctl = new DidSelect();
            int fired = 0;
            ctl.OnDidSelected += (s, e) => fired++;
            var f = Open<frmDivision>(ctl);
            // sortIndex order, own and part-time departments only
            Assert.Equal(new[] { U("兼职"), U("后台"), U("本部") }, Depts(f));
            // Selecting d1's row and pressing OK must fill Text with its name and selectId with
            // its id, and raise OnDidSelected once.
            Dept(f, U("本部")).Selected = true;
            Click(f, "btnOK");
            Assert.Equal(U("本部"), ctl.Text);
            Assert.Equal(d1.ToString(), ctl.selectId);
            Assert.Equal(d1, ctl.Did_Int);
            Assert.Equal((DyAPI.API.DidAPI.DidEnum)d1, ctl.Did);
            Assert.Equal(1, fired);

            f = Open<frmDivision>(ctl);
            // Reopening preselects the current pick. OK with no change raises no second event, so
            // fired stays 1.
            Assert.True(Dept(f, U("本部")).Selected);
            Click(f, "btnOK");
            Assert.Equal(1, fired);
        });

        [Fact]
        public void DepartmentPicker_AllOrOnlyWithBackend() => TestEnv.Ui(() =>
        {
            // This department uses the fixed id 5. With OnlyJianzhi off, every department is
            // listed, so the list is filtered to this test's tag, in sortIndex order 0, 1, 2, 3,
            // 9.
            Add("Division", "dId", 5, "Name", "五" + tag, "backUrl", "http://127.0.0.1:5/", "sortIndex", 9);
            var ctl = new DidSelect { OnlyJianzhi = false };
            var f = Open<frmDivision>(ctl);
            Assert.Equal(new[] { U("他部"), U("兼职"), U("后台"), U("本部"), U("五") }, Depts(f).Where(n => n.EndsWith(tag)));
            f.Close();
            Static_Config.DidGroups += ",5";
            ctl.OnlyJianzhi = true;
            ctl.OnlyHaveHt = true;
            // Depts is not filtered here, so the list must hold exactly these two. d2 drops out
            // for its empty backUrl, and d4 stays outside the scope.
            f = Open<frmDivision>(ctl);
            Assert.Equal(new[] { U("后台"), U("本部") }, Depts(f));
        });

        [Fact]
        public void DepartmentPicker_SeveralByCheckboxes_KeptOnReopen_SetById() => TestEnv.Ui(() =>
        {
            var ctl = new DidSelect { SingleSelected = false };
            int fired = 0;
            ctl.OnDidSelected += (s, e) => fired++;
            var f = Open<frmDivision>(ctl);
            // With SingleSelected false, checking boxes updates Text at once, in the order the
            // boxes were checked.
            Dept(f, U("后台")).Checked = true;
            Dept(f, U("本部")).Checked = true;
            Assert.Equal(Us("后台", "本部"), ctl.Text);
            Click(f, "btnOK");
            Assert.Equal(d3 + ";" + d1, ctl.selectId);
            Assert.Equal(1, fired);

            f = Open<frmDivision>(ctl);
            // Reopening restores the checks. Unchecking one and pressing OK leaves only d3's id
            // and raises the event a second time.
            Assert.Equal(new[] { U("后台"), U("本部") }, Find<ListView>(f, "listView1").CheckedItems.Cast<ListViewItem>().Select(i => i.Text));
            Dept(f, U("本部")).Checked = false;
            Click(f, "btnOK");
            Assert.Equal(d3.ToString(), ctl.selectId);
            Assert.Equal(2, fired);

            // SetDidById takes a ";"-joined string or a single id and rewrites Text in that order.
            ctl.SetDidById(d1 + ";" + d2);
            Assert.Equal(Us("本部", "兼职"), ctl.Text);
            ctl.SetDidById(d3);
            Assert.Equal(U("后台"), ctl.Text);
            var init = new DidSelect { InitShowDid = true };
            // Creating the handle makes InitShowDid fill in the session's department, d1.
            _ = init.Handle;
            Assert.Equal(U("本部"), init.Text);
            Assert.Equal(d1.ToString(), init.selectId);
        });

        [Fact]
        public void UserPicker_ScopedGroupedRows_PickedByButtonOrClosing() => TestEnv.Ui(() =>
        {
            var ctl = new UserSelect();
            int fired = 0;
            ctl.OnUserSelected += (s, e) => fired++;
            var f = Open<frmUserList>(ctl);
            // enabled users of the own and part-time departments, department id descending
            Assert.Equal(new[] { U("王"), U("张"), U("李") }, Rows(f));
            // The Online values 2, 1 and 0 of 王, 张 and 李 show as these status texts. Rows are
            // grouped by department name, with d2 ahead of d1.
            Assert.Equal(new[] { "离开", "在线", "不在线" }, Olv(f).Items.Cast<ListViewItem>().Select(i => i.SubItems[4].Text));
            Assert.Equal(new[] { U("兼职"), U("本部"), U("本部") }, Olv(f).Items.Cast<ListViewItem>().Select(i => i.Group.Name));
            Row(f, "张").Selected = true;
            Click(f, "btnSelected");
            Assert.Equal(U("张"), ctl.Text);
            Assert.Equal(U("u1"), ctl.selectId);
            Assert.Equal(1, fired);

            f = Open<frmUserList>(ctl);
            // Closing the list with a row selected also counts as a pick and raises the event.
            Row(f, "李").Selected = true;
            f.Close();
            Assert.True(TestEnv.PumpUntil(() => f.IsDisposed));
            Assert.Equal(U("李"), ctl.Text);
            Assert.Equal(U("u2"), ctl.selectId);
            Assert.Equal(2, fired);

            // Text follows the order of the ids given, not list order.
            ctl.SetUserByUserId(U("u3") + ";" + U("u1"));
            Assert.Equal(Us("王", "张"), ctl.Text);
            var init = new UserSelect { InitShowUser = true };
            _ = init.Handle;
            // InitShowUser shows the session's own user once the handle exists.
            Assert.Equal(U("我"), init.Text);
            Assert.Equal(U("me"), init.selectId);
        });

        [Fact]
        public void UserPicker_MultiSelect_CheckedOnceUncheckRemovesOnlyThatUser() => TestEnv.Ui(() =>
        {
            var ctl = new UserSelect { SingleSelected = false };
            var f = Open<frmUserList>(ctl);
            // Finds a context-menu item of the list by its text.
            ToolStripItem Menu(string text) => Olv(f).ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
            Row(f, "张").Checked = true;
            Assert.Equal(U("张"), ctl.Text);
            // Already-checked 张 stays first, and the others follow in list order, giving 张;王;李.
            Menu("全选").PerformClick();
            Assert.Equal(Us("张", "王", "李"), ctl.Text);
            Row(f, "王").Checked = false;
            Assert.Equal(Us("张", "李"), ctl.Text);
            Click(f, "btnSelected");
            // The separator around the ids may vary, so empty entries are dropped before
            // comparing.
            Assert.Equal(new[] { U("u1"), U("u2") }, ctl.selectId.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Equal(Us("张", "李"), ctl.Text);

            f = Open<frmUserList>(ctl);
            // Reopening checks the users already picked.
            Assert.Equal(new[] { false, true, true }, Olv(f).Items.Cast<ListViewItem>().Select(i => i.Checked));
            Menu("反选").PerformClick();
            Assert.Equal(U("王"), ctl.Text);
            Row(f, "李").Selected = true;
            // With 李 highlighted, this item checks the rest of 李's group, 张, and appends 张 and 李
            // after 王.
            Menu("选择该组").PerformClick();
            Assert.Equal(Us("王", "张", "李"), ctl.Text);
            Menu("全不选").PerformClick();
            Assert.Equal("", ctl.Text);
            // nothing checked: "选定" warns and the list stays open
            string warned = null;
            // With nothing checked, pressing the select button shows a box titled "提示". The timer
            // closes it, and the list must stay open.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "提示");
                if (box == null) return;
                warned = box.Text;
                timer.Stop();
                box.Close();
            };
            timer.Start();
            Find<Button>(f, "btnSelected").PerformClick();
            timer.Dispose();
            Assert.Equal("提示", warned);
            Assert.False(f.IsDisposed);
            // the keys the list's tooltip names: Left checks the highlighted row, Enter picks
            Row(f, "王").Selected = true;
            // Left checks the highlighted row 王, and Enter then picks it and closes the list.
            Key(Olv(f), Keys.Left);
            Assert.Equal(U("王"), ctl.Text);
            Key(Olv(f), Keys.Enter);
            Assert.True(TestEnv.PumpUntil(() => f.IsDisposed));
            // Separators may surround the single id, so they are trimmed.
            Assert.Equal(U("u3"), ctl.selectId.Trim(';'));
        });

        /// <summary>
        /// Calls the protected OnKeyDown by reflection, raising KeyDown as a key press would.
        /// </summary>
        static void Key(Control c, Keys key) => typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(c, new object[] { new KeyEventArgs(key) });

        [Fact]
        public void UserPicker_Filters() => TestEnv.Ui(() =>
        {
            // Only 王 from d2 comes back. d4 is outside the scope, so listing it adds no rows.
            var ctl = new UserSelect { FromDidList = d2 + "," + d4 };
            var f = Open<frmUserList>(ctl);
            Assert.Equal(new[] { U("王") }, Rows(f));
            f.Close();

            ctl.FromDidList = "";
            // Only users whose Keys hold this category are checked in: 王 and 张. Switching to the
            // resource filter leaves 李.
            ctl.DefaultCheckedType = "专题";
            f = Open<frmUserList>(ctl);
            Assert.Equal(new[] { U("王"), U("张") }, Rows(f));
            f.chkZT.Checked = false;
            f.chkRes.Checked = true;
            Assert.Equal(new[] { U("李") }, Rows(f));
            f.chkRes.Checked = false;
            // search box: the user and remark columns, not the department's
            var search = Find<TextBoxEx2>(f, "TxtSearch");
            // The search matches 张's remark, but the department name 兼职+tag finds nothing.
            // Clearing the search brings back all three rows.
            search.Text = "编辑" + tag;
            Assert.Equal(new[] { U("张") }, Rows(f));
            search.Text = "兼职" + tag;
            Assert.Empty(Rows(f));
            search.Text = "";
            Assert.Equal(3, Rows(f).Length);
            f.Close();

            // Built without showing, and LoadDb fills it directly. OnlyShowDid d1 gives 张 and 李.
            using (var only = new frmUserList(false) { OnlyShowDid = d1 })
            {
                only.LoadDb("", "");
                Assert.Equal(new[] { U("张"), U("李") }, Rows(only));
                only.OnlyShowDid = -1;
                // With OnlyShowDid at -1, only the listed ids u3 and u2 are shown, department
                // descending.
                only.OnlyShowUserList = ";" + U("u3") + ";" + U("u2") + ";";
                only.LoadDb("", "");
                Assert.Equal(new[] { U("王"), U("李") }, Rows(only));
                // an admin sees every department
                Static_Config.MyAuthPrivate.AdminAuth = 1;
                only.OnlyShowUserList = "";
                // An admin sees d4 as well. The extra condition keeps only this test's users,
                // ordered by department id descending (d4, d2, d1), and disabled u5 still stays
                // out.
                only.LoadDb(" and userId like '%" + tag + "'", "");
                Assert.Equal(new[] { U("赵"), U("王"), U("张"), U("李") }, Rows(only));
            }
        });
    }
}
