/*
 * Tests the SQLite settings store that DbOp creates and writes, title cleaning in AnalyWord, the
 * private-then-group permission lookup in AuthList2, the department helpers and task registry in
 * Static_Config, and LocalDb.GetHtUser with its FrmHtUserSetting dialog. Every test works in its
 * own folder under the temp path. Tests also overwrite process-wide Static_Config state, and
 * Dispose puts back fresh authority objects and an empty group list. Calls that show a message box
 * or dialog run inside TestEnv.Ui, because they block until the window is gone. A WinForms Timer
 * started just before such a call finds the window and answers or closes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using galleDex;
using galleDex.SQLiteTables;
using quadaDex;
using quadaDex.Config;
using quadaDexDb;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The local settings database, the backend-account dialog, title word analysis,
    /// permission checks and department scope.
    /// </summary>
    public class LocalTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so every test gets a distinct folder. The
        /// "N" format gives 32 hex digits with no hyphens.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "localtests_" + Guid.NewGuid().ToString("N"));
        // Backslash separators, as the code writes them.
        string Con => dir + "\\sub\\set.db|";

        /// <summary>
        /// The folder must exist before WordsIn writes word files into it. The "sub" folder is left
        /// for CreateTable to make, which the first test checks.
        /// </summary>
        public LocalTests() { Directory.CreateDirectory(dir); }
        public void Dispose()
        {
            // These statics are shared by every test in the process. Fresh objects stop one test's
            // grants, including an admin flag, from reaching the next test.
            Static_Config.MyAuthPrivate = new RyAuthority();
            Static_Config.MyAuthGroup = new RyAuthority();
            // Resets the group list that IsInGroupDid and GetDidsSQL read.
            Static_Config.DidGroups = "";
            // A failed delete is ignored, so cleanup never fails a test.
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// Counts the tables in sqlite_master whose names begin with MainTable. The connection must
        /// succeed first, or the assertion fails the test.
        /// </summary>
        int TableCount(string con)
        {
            IDbInterface db = new SQLiteDataProvider();
            Assert.Equal(RESULT_PARA.CONN_OK, db.ConnDb(con));
            var ds = db.ReadData("select count(*) from sqlite_master where type='table' and name like 'MainTable%'");
            db.Free();
            return ds.Tables[0].Rows[0][0].ToInt();
        }

        [Fact]
        public void CreateTable_MakesAllTablesOnlyForAMissingFile()
        {
            // The path inside Con points into a "sub" folder that does not exist yet, so
            // CreateTable must create the folder and the file, then build the tables.
            DbOp.CreateTable(Con);
            Assert.True(File.Exists(Path.Combine(dir, "sub", "set.db")));
            Assert.Equal(15, TableCount(Con));

            // An existing file is left alone unless failIfExist is false.
            string other = dir + "\\empty.db";
            // A zero-byte file counts as existing. The plain call leaves it alone (0 tables), and
            // passing false builds all 15 tables into it.
            File.WriteAllBytes(Path.Combine(dir, "empty.db"), new byte[0]);
            DbOp.CreateTable(other);
            Assert.Equal(0, TableCount(other));
            DbOp.CreateTable(other, false);
            Assert.Equal(15, TableCount(other));
        }

        [Fact]
        public void SetSysNameValue_UpdatesByNameOrInserts_AndMissingNameGivesDefault()
        {
            DbOp.CreateTable(Con);
            // Writing "k" twice must update the row that is already there rather than add a second
            // one. The direct count on MainTable2 below checks that exactly one row is named k.
            DbOp.SetSysNameValue(Con, "k", "v1", TableSet.TableName);
            DbOp.SetSysNameValue(Con, "k", "v2", TableSet.TableName);
            DbOp.SetSysNameValue(Con, "other", "o", TableSet.TableName);
            Assert.Equal("v2", DbOp.GetValueByName(Con, "k", TableSet.TableName, "def"));
            Assert.Equal("o", DbOp.GetValueByName(Con, "other", TableSet.TableName, "def"));
            // A name that was never stored gives back the default argument, here "def".
            Assert.Equal("def", DbOp.GetValueByName(Con, "missing", TableSet.TableName, "def"));

            IDbInterface db = new SQLiteDataProvider();
            db.ConnDb(Con);
            var ds = db.ReadData("select count(*) from MainTable2 where Name='k'");
            db.Free();
            Assert.Equal(1, ds.Tables[0].Rows[0][0].ToInt());
        }

        /// <summary>
        /// Points RySet.UserDbFolderPath at the test folder and writes each list one entry per
        /// line, before constructing AnalyWord. A null list leaves its file unwritten, and since
        /// the folder is new that file is absent.
        /// </summary>
        AnalyWord WordsIn(string[] longWords, string[] shortWords)
        {
            RySet.UserDbFolderPath = dir;
            if (longWords != null) File.WriteAllLines(Path.Combine(dir, "split_longword.dat"), longWords);
            if (shortWords != null) File.WriteAllLines(Path.Combine(dir, "split_shortword.dat"), shortWords);
            return new AnalyWord();
        }

        [Fact]
        public void GetMatchName_TakesBookTitleAndRemovesWords()
        {
            var aw = WordsIn(new[] { "官方版" }, new[] { "hd" });
            // The expected name is the text inside 《》 with the long word and the short word
            // removed. The text after the space is dropped. The short word comes back lower-cased
            // ("HD" gives "hd").
            string name = aw.GetMatchName("最新《王者荣耀官方版HD 安卓》(下载)", out string lw, out List<string> sw);
            Assert.Equal("王者荣耀", name);
            Assert.Equal("官方版", lw);
            Assert.Equal(new[] { "hd" }, sw);
        }

        [Fact]
        public void GetMatchName_FirstLongWordAndEveryShortWord_AnyCase()
        {
            var aw = WordsIn(new[] { "", "Mobile", "Legend" }, new[] { "TV", "", "App", "pc" });
            // The empty lines in both files never count as matches. lw holds only the first long
            // word found in file order, lower-cased. sw lists every short word found, in file
            // order, lower-cased. "pc" is absent from this title, so it is not listed, and no text
            // of the title is left as the name.
            string name = aw.GetMatchName("LegendMOBILEtvAPP(beta) x", out string lw, out List<string> sw);
            Assert.Equal("", name);
            Assert.Equal("mobile", lw);
            Assert.Equal(new[] { "tv", "app" }, sw);

            // Cut at "(" without a space.
            Assert.Equal("Game", aw.GetMatchName("Game(pc)", out lw, out sw));
            Assert.Equal(new[] { "pc" }, sw);
        }

        [Fact]
        public void GetMatchName_WithoutWordFilesRemovesNothing()
        {
            // Only the long-word file is written. Even so, nothing is removed and lw stays empty,
            // while the cut at the space still drops the trailing word.
            var aw = WordsIn(new[] { "官方版" }, null);
            Assert.Equal("王者官方版", aw.GetMatchName("王者官方版 下载", out string lw, out List<string> sw));
            Assert.Equal("", lw);
            Assert.Empty(sw);
        }

        /// <summary>
        /// Builds an authority from an XML list of named items and an admin flag. The tests use 0
        /// for no admin and 1 for admin.
        /// </summary>
        static RyAuthority Auth(string xml, int admin = 0) => new RyAuthority { AuthXML = xml, AdminAuth = admin };

        [Fact]
        public void GetAuthority_PrivateFirstThenGroup()
        {
            // Del is granted privately and denied by the group. AddKey is denied privately and
            // absent from the group. EditKey exists only in the group. DelKey appears in neither,
            // so only the default argument decides it.
            Static_Config.MyAuthPrivate = Auth("<auth><item name=\"Del\" value=\"1\"/><item name=\"AddKey\" value=\"0\"/></auth>");
            Static_Config.MyAuthGroup = Auth("<auth><item name=\"Del\" value=\"0\"/><item name=\"EditKey\" value=\"1\"/></auth>");
            Assert.True(AuthList2.GetAuthority(AuthList.nDel, AuthList.stDenied));      // private grant beats group denial
            Assert.True(AuthList2.GetAuthority(AuthList.nEditKey, AuthList.stDenied));  // group grant when private has none
            // A private denial with no group entry stays denied.
            Assert.False(AuthList2.GetAuthority(AuthList.nAddKey, AuthList.stDenied));
            Assert.False(AuthList2.GetAuthority(AuthList.nDelKey, AuthList.stDenied));
            Assert.True(AuthList2.GetAuthority(AuthList.nDelKey, AuthList.stAllow));    // the default applies to a missing key
        }

        [Fact]
        public void GetAuthority_AdminFlagOnEitherGrantsEveryKey()
        {
            // An admin flag of 1 grants Del on either object, even where the XML on that same
            // object sets Del to 0.
            Static_Config.MyAuthPrivate = Auth("<auth/>");
            Static_Config.MyAuthGroup = Auth("<auth><item name=\"Del\" value=\"0\"/></auth>", 1);
            Assert.True(AuthList2.GetAuthority(AuthList.nDel, AuthList.stDenied));
            Static_Config.MyAuthPrivate = Auth("<auth><item name=\"Del\" value=\"0\"/></auth>", 1);
            Static_Config.MyAuthGroup = Auth("<auth/>");
            Assert.True(AuthList2.GetAuthority(AuthList.nDel, AuthList.stDenied));
        }

        [Fact]
        public void HasAuthority_WarnsWhenRefused()
        {
            Static_Config.MyAuthPrivate = Auth("<auth><item name=\"Del\" value=\"1\"/></auth>");
            // refused starts true and warned starts false, so each assertion only passes if the
            // calls really set them.
            bool granted = false, refused = true, warned = false;
            TestEnv.Ui(() =>
            {
                granted = AuthList2.HasAuthority(AuthList.nDel, AuthList.stDenied);
                // Started before the refused call, because HasAuthority then shows a modal box
                // that blocks. The box's own message loop keeps running the Timer's Tick on this
                // thread.
                var t = new Timer { Interval = 200 };
                t.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "提示");
                    // Ticks that come before the box exists just return, and the check repeats 200
                    // ms later.
                    if (box == null) return;
                    warned = true;
                    t.Stop();
                    box.Close();
                };
                t.Start();
                refused = AuthList2.HasAuthority(AuthList.nDelKey, AuthList.stDenied);
                t.Dispose();
            });
            Assert.True(granted);
            Assert.False(refused);
            Assert.True(warned);
        }

        [Fact]
        public void DivisionDId_EnumAndIntKeptInStep()
        {
            Static_Config.DivisionDId = DyAPI.API.DidAPI.DidEnum.Pelnedex;
            // Setting either the enum or the int form must show up in the other.
            Assert.Equal((int)DyAPI.API.DidAPI.DidEnum.Pelnedex, Static_Config.DivisionDId_int);
            Static_Config.DivisionDId_int = (int)DyAPI.API.DidAPI.DidEnum.Ry87g;
            Assert.Equal(DyAPI.API.DidAPI.DidEnum.Ry87g, Static_Config.DivisionDId);
        }

        [Fact]
        public void IsInGroupDid_MatchesCurrentAndWholeGroupIds()
        {
            Static_Config.DivisionDId_int = 7;
            Static_Config.DidGroups = "3,5";
            // 7 is the session's own department and 5 is listed in DidGroups. 50 and 4 appear in
            // neither, so they fail. This means whole ids are compared, not parts of the text.
            Assert.True(Static_Config.IsInGroupDid(7));
            Assert.True(Static_Config.IsInGroupDid(5));
            Assert.False(Static_Config.IsInGroupDid(50));
            Assert.False(Static_Config.IsInGroupDid(4));
            // the other separators SplitStr takes
            Static_Config.DidGroups = "3;5|8";
            Assert.True(Static_Config.IsInGroupDid(5));
            Assert.True(Static_Config.IsInGroupDid(8));
        }

        [Fact]
        public void GetDidsSQL_NumericGroupsOnly_EmptyForAdmin()
        {
            Static_Config.DivisionDId_int = 7;
            // The string splits into "3", "x", "", "5" and "1 or 1=1". Only 3 and 5 are numbers,
            // so they are joined with "or" and followed by the session id 7. With no groups only
            // did=7 remains. A private admin flag gives an empty string, meaning no filter at all.
            Static_Config.DidGroups = "3;x|;5,1 or 1=1";
            Assert.Equal(" and ((did=3 or did=5) or did=7)", Static_Config.GetDidsSQL("did"));
            Static_Config.DidGroups = "";
            Assert.Equal(" and (did=7)", Static_Config.GetDidsSQL("did"));
            Static_Config.MyAuthPrivate = Auth("<auth/>", 1);
            Assert.Equal("", Static_Config.GetDidsSQL("did"));
        }

        [Fact]
        public void Tasks_AddOnceAndDelete()
        {
            // Counts are measured from n, because the registry is process-wide and may already
            // hold entries. Adding "t1" twice counts once, and deleting it twice does not drop the
            // count below n.
            int n = Static_Config.RunTaskCount();
            Static_Config.AddTask("t1");
            Static_Config.AddTask("t1");
            Static_Config.AddTask("t2");
            Assert.Equal(n + 2, Static_Config.RunTaskCount());
            Static_Config.DelTask("t1");
            Static_Config.DelTask("t1");
            Static_Config.DelTask("t2");
            Assert.Equal(n, Static_Config.RunTaskCount());
        }

        /// <summary>
        /// Saves a JSON object with username and password under the name "&lt;did&gt;_ht_user", for
        /// example "4_ht_user". CreateTable first makes sure the tables exist and leaves an
        /// existing file alone. The caller must set RySet.DbConn before calling.
        /// </summary>
        void StoreUser(int did, string user, string pwd)
        {
            var js = new Json();
            js.Add("username", user);
            js.Add("password", pwd);
            DbOp.CreateTable(RySet.DbConn);
            DbOp.SetSysNameValue(RySet.DbConn, did + "_ht_user", js.Text, TableSet.TableName);
        }

        /// <summary>
        /// GetHtUser on the UI thread; onDialog (when given) handles the dialog once it is shown.
        /// Returns the user and whether the dialog appeared.
        /// </summary>
        (HtUser, bool) GetUser(int did, bool silent, Action<FrmHtUserSetting> onDialog)
        {
            RySet.DbConn = Con;
            Static_Config.Process_SQLCon = TestEnv.SqlCon;
            // The session's own department is another one: the dialog must open on did's.
            Static_Config.DivisionDId_int = did + 100;
            HtUser hu = null;
            bool shown = false;
            TestEnv.Ui(() =>
            {
                // When onDialog is null the timer never starts, so nothing answers a dialog.
                // Callers pass null only where no dialog is expected.
                var t = new Timer { Interval = 200 };
                t.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.OfType<FrmHtUserSetting>().FirstOrDefault();
                    // Visible is checked so onDialog acts only once the dialog is on screen.
                    if (f == null || !f.Visible) return;
                    // Stopped before onDialog runs, so a later tick cannot call it a second time.
                    t.Stop();
                    shown = true;
                    onDialog(f);
                };
                if (onDialog != null) t.Start();
                hu = LocalDb.GetHtUser(did, silent);
                t.Dispose();
            });
            return (hu, shown);
        }

        [Fact]
        public void GetHtUser_SilentReadsStoredAccount()
        {
            RySet.DbConn = Con;
            StoreUser(4, "admin4", "pw4");
            var (hu, _) = GetUser(4, true, null);
            Assert.Equal("admin4", hu.UserName);
            Assert.Equal("pw4", hu.Password);
        }

        [Fact]
        public void GetHtUser_HalfEmptyRecordAsks_SaveStoresUnderDepartment()
        {
            RySet.DbConn = Con;
            StoreUser(6, "admin6", "");
            // Silent mode gives the record as it is and asks nothing.
            var (quiet, asked) = GetUser(6, true, f => f.Close());
            Assert.False(asked);
            Assert.Equal("admin6", quiet.UserName);

            string loaded = null;
            // Not silent, the empty password opens the dialog already filled with the stored user
            // name. The handler types a password and presses BtnOK.
            var (hu, shown) = GetUser(6, false, f =>
            {
                loaded = f.txtUserId.Text;
                f.passWordText1.PassWord = "pw6";
                ((IButtonControl)f.Controls.Find("BtnOK", true)[0]).PerformClick();
            });
            Assert.True(shown);
            Assert.Equal("admin6", loaded);
            Assert.Equal("admin6", hu.UserName);
            Assert.Equal("pw6", hu.Password);
            // The saved record sits under did 6, not under the session's 106, and now carries the
            // new password.
            Assert.Equal("pw6", new Json(DbOp.GetValueByName(Con, "6_ht_user", TableSet.TableName, "")).GetJsonValue("password"));
        }

        [Fact]
        public void GetHtUser_CancelledDialogGivesEmptyUser()
        {
            RySet.DbConn = Con;
            // Closing without OK gives an empty user and password, so text typed into the dialog
            // is discarded.
            var (hu, shown) = GetUser(1, false, f => { f.txtUserId.Text = "typed"; f.Close(); });
            Assert.True(shown);
            Assert.Equal("", hu.UserName);
            Assert.Equal("", hu.Password);

            // A record with a password but no user name also opens the dialog. Closing it gives an
            // empty password rather than the stored "pw1".
            StoreUser(1, "", "pw1");
            (hu, shown) = GetUser(1, false, f => f.Close());
            Assert.True(shown);
            Assert.Equal("", hu.Password);
        }
    }
}
