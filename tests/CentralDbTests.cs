/*
 * Runs the central database helpers (clsFuns lookups, counters, updates and clsUser.Login) against
 * a live SQL database reached through TestEnv.SqlCon. xUnit builds a new instance for each test,
 * so the constructor sets Static_Config.Process_SQLCon and opens this instance's own IDbInterface
 * connection, and Dispose frees it. Rows go in through Add and Order, which return the new row id
 * that the tests then pass to clsFuns as a string. Results are read back with Field or with direct
 * queries on the same connection. Random numeric ids and an eight-character tag keep one test's
 * rows apart from rows left by other runs.
 */
using System;
using System.Data;
using System.Linq;
using galleDex;
using mivoVio;
using mivoVio.Contact;
using quadaDex;
using quadaDexDb;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The central database jobs (clsFuns, clsUser.Login) against the SQL Server
    /// stand-in, on rows each test inserts through the library. Every test names its rows
    /// with its own tag, so rows of other tests in the same database do not meet them; its
    /// users are disabled, so the user pickers do not list them.
    /// </summary>
    public class CentralDbTests : IDisposable
    {
        /// <summary>
        /// Shared generator for the numeric ids (department, game) that cannot carry the text tag;
        /// the wide random range makes a clash with older rows unlikely.
        /// </summary>
        static readonly Random Rnd = new Random();
        /// <summary>
        /// Format "N" gives 32 hex digits with no dashes; the first eight become this instance's
        /// suffix for names, user ids and setting names.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Owned by this instance: opened in the constructor and freed in Dispose after each test.
        /// </summary>
        readonly IDbInterface db = new SqlDataProvider();

        /// <summary>
        /// Sets the connection string before anything else, then asserts that the instance's own
        /// connection opens, so an unreachable database fails every test at its first step.
        /// </summary>
        public CentralDbTests()
        {
            // Set before any clsFuns call in the tests below.
            Static_Config.Process_SQLCon = TestEnv.SqlCon;
            Assert.Equal(RESULT_PARA.CONN_OK, db.ConnDb(TestEnv.SqlCon));
        }

        /// <summary>
        /// Runs after every test, because xUnit disposes each test's instance.
        /// </summary>
        public void Dispose() => db.Free();

        /// <summary>
        /// Fields come as name, value pairs; the result is the id TestEnv.Insert reports for the
        /// new row.
        /// </summary>
        int Add(string table, params object[] fields) => TestEnv.Insert(db, table, fields);

        /// <summary>
        /// Inserts one c_Order row. The type defaults to empty and the seat to 0, so tests that do
        /// not group by type or seat can leave them out.
        /// </summary>
        int Order(int company, int contact, int state, int delay, DateTime time, string type = "", int seat = 0) =>
            Add("c_Order", "CompanyId", company, "ContactId", contact, "State", state, "isStateDelay", delay,
                "OrderTime", time, "sType", type, "RecSeatId", seat);

        /// <summary>
        /// Reads one column of the row with this id; Rows[0] throws when no row matches, so a
        /// missing row fails the test instead of returning a value.
        /// </summary>
        object Field(string table, int id, string field) =>
            db.ReadData("select " + field + " from " + table + " where id=" + id).Tables[0].Rows[0][0];

        [Fact]
        public void IsBadWord_DepartmentWordsFirstThenRuleWordsOnceWithTheirType()
        {
            // Filter rows are keyed by department, so a random department id gives this test rows
            // no other test reads.
            int did = 10000 + Rnd.Next(1000000);
            string w1 = "bad" + tag, w2 = "evil" + tag, off = "off" + tag, r1 = "promo" + tag, r2 = "spam" + tag;
            // Department words are comma-separated in one FilterWord value.
            Add("Filter", "Name", "违规", "FilterWord", w1 + "," + w2, "DivisionDId", did, "Enabled", 1);
            // A disabled row: its word must never be reported, as the checks further down confirm.
            Add("Filter", "Name", "停用", "FilterWord", off, "DivisionDId", did, "Enabled", 0);
            // Rule words are separated by a pipe and, unlike Filter rows, carry no department.
            Add("MatchRule", "Name", "广告", "Des", "ad rule", "MatchWord", r1 + "|" + r2, "Enabled", 1, "Priority", 100);

            // A department word wins: the rule words in the same text are not reported.
            Assert.Equal(1, clsFuns.IsBadWord(did, "x " + w1.ToUpper() + " " + r1, out var list, out var text));
            // The match ignores case: w1 went in upper-cased, yet text returns it as stored.
            Assert.Equal(w1, text);
            Assert.Single(list);
            // From names the source of a hit: "ht" for a department word, "ai" for a rule word
            // (checked below).
            Assert.Equal("ht", (string)list[0]["From"]);

            // Rule words: each word once, typed with the rule's name.
            Assert.Equal(1, clsFuns.IsBadWord(did, r1 + " " + r2 + " " + r1 + " " + off, out list, out text));
            // r1 occurs twice in the input but appears once; each word is followed by the rule's
            // Name in parentheses, and entries are joined by commas.
            Assert.Equal(r1 + "(广告)," + r2 + "(广告)", text);
            Assert.Equal(new[] { r1, r2 }, list.Select(j => (string)j["Word"]));
            Assert.All(list, j => Assert.Equal("ai", (string)j["From"]));
            // Des carries the rule's description into every entry.
            Assert.Equal("ad rule", (string)list[0]["Des"]);

            // A disabled row and another department's words do not count.
            Assert.Equal(0, clsFuns.IsBadWord(did, "clean " + off, out list, out text));
            // With no hit the list is empty and text is the empty string, not null.
            Assert.Empty(list);
            Assert.Equal("", text);
            // The same word under department did+1 finds no Filter row, so it is not reported.
            Assert.Equal(0, clsFuns.IsBadWord(did + 1, w1, out list, out text));
        }

        [Fact]
        public void SoftAndKeyNames_DropTheMarkersAndTrailingWords()
        {
            // GetSoftNameByStr cuts the text at the first marker word it finds and keeps only what
            // comes before it.
            Assert.Equal("王者荣耀", clsFuns.GetSoftNameByStr("王者荣耀最新手机版"));
            // The parenthesised part is cut along with the marker after it.
            Assert.Equal("我的世界", clsFuns.GetSoftNameByStr("我的世界(国际版)安卓版"));
            Assert.Equal("开心消消乐", clsFuns.GetSoftNameByStr("开心消消乐免费下载"));
            Assert.Equal("QQ音乐", clsFuns.GetSoftNameByStr("QQ音乐APP"));
            // Here 下载 survives and the cut happens at 免费, so 下载 alone is not a cut marker for soft
            // names.
            Assert.Equal("Plants下载", clsFuns.GetSoftNameByStr("Plants下载免费"));
            // A marker at the very start stays, so the name never becomes empty.
            Assert.Equal("最新", clsFuns.GetSoftNameByStr("最新"));

            // GetKeyNameByStr differs: it keeps 手机版 and cuts at 下载.
            Assert.Equal("王者荣耀手机版", clsFuns.GetKeyNameByStr("王者荣耀手机版下载"));
            Assert.Equal("王者荣耀", clsFuns.GetKeyNameByStr("王者荣耀最新手机版"));
            // The upper- and mixed-case spellings of the suffix are both dropped, in this call and
            // in the APP case above.
            Assert.Equal("QQ音乐", clsFuns.GetKeyNameByStr("QQ音乐App免费"));
        }

        [Fact]
        public void RecordLookups_ReadTheRowOrTheDefault()
        {
            int co = Add("c_Company", "name", "公司" + tag);
            int ct = Add("c_Contact", "CompanyId", co, "name", "张三" + tag, "xml", "<c a='1'/>");
            int gm = Add("c_Game", "CompanyId", co, "Name", "游戏" + tag);
            int seat = Add("c_RecSeat", "sName", "坐席" + tag, "iCount", 7);
            // Des is the column read back by nickname at the end of this test.
            Add("users", "userId", "u" + tag, "nickname", "nick" + tag, "Des", "组长", "Enabled", 0);

            Assert.Equal("公司" + tag, clsFuns.GetCompanyName(co.ToString()));
            Assert.Equal("游戏" + tag, clsFuns.GetGameName(gm.ToString()));
            Assert.Equal("张三" + tag, clsFuns.GetContactName(ct.ToString()));
            Assert.Equal("<c a='1'/>", clsFuns.GetContactXML(ct.ToString()));
            Assert.Equal("坐席" + tag, clsFuns.GetRecSeatName(seat.ToString()));
            Assert.Equal(7, clsFuns.GetRecSeatCount(seat.ToString()));
            // A missing id gives 0 for counts and the empty string for names.
            Assert.Equal(0, clsFuns.GetRecSeatCount("-5"));
            Assert.Equal("", clsFuns.GetCompanyName("-5"));
            // Arguments are table, key column, key value, wanted column and default; the wanted
            // column of the matching row comes back as a string.
            Assert.Equal(co.ToString(), clsFuns.GetInfoById("c_Contact", "name", "张三" + tag, "CompanyId", "none"));
            Assert.Equal("none", clsFuns.GetInfoById("c_Contact", "name", "李四" + tag, "CompanyId", "none"));
            // On the caller's connection, and with none.
            Assert.Equal("游戏" + tag, db.GetInfoById("c_Game", "id", gm.ToString(), "Name", ""));
            // GetInfoById is also an extension on IDbInterface; called on a null connection it
            // returns the default instead of throwing.
            Assert.Equal("d", ((IDbInterface)null).GetInfoById("c_Game", "id", gm.ToString(), "Name", "d"));

            // The third argument is the default returned when no user has the nickname.
            Assert.Equal("组长", clsFuns.GetUserInfoByNickName("nick" + tag, "Des", "无"));
            Assert.Equal("无", clsFuns.GetUserInfoByNickName("nobody" + tag, "Des", "无"));
        }

        [Fact]
        public void IsNoOrderByCompany_FromStartDayThroughTheWholeEndDay()
        {
            var today = DateTime.Today;
            // company(on, start, end) inserts a company with the NoOrder flag and a window given
            // in days relative to today, and returns its id as a string.
            Func<int, int, int, string> company = (on, start, end) => Add("c_Company", "name", tag, "NoOrder", on,
                "NoOrderStart", today.AddDays(start), "NoOrderEnd", today.AddDays(end)).ToString();
            // A window that ends today still applies now, so the end day counts in full, not only
            // up to its midnight.
            Assert.True(clsFuns.isNoOrderByCompany(company(1, -3, 0)));
            // Ended yesterday, so no longer in force.
            Assert.False(clsFuns.isNoOrderByCompany(company(1, -3, -1)));
            // Starts tomorrow, so not in force yet.
            Assert.False(clsFuns.isNoOrderByCompany(company(1, 1, 3)));
            // The window covers today, but the flag is off.
            Assert.False(clsFuns.isNoOrderByCompany(company(0, -1, 1)));
            // An unknown id answers false.
            Assert.False(clsFuns.isNoOrderByCompany("-5"));
        }

        [Fact]
        public void OrderStatistics_CountByStateTypeAndTime_AndUpdateTheCompanyCounters()
        {
            // Three companies: co gets the orders, other gets a single order, and empty gets none.
            int co = Add("c_Company", "name", tag), other = Add("c_Company", "name", tag), empty = Add("c_Company", "name", tag);
            int ct = Add("c_Contact", "CompanyId", co, "name", "k1");
            Add("c_Contact", "CompanyId", co, "name", "k2");
            var t0 = new DateTime(2024, 5, 10, 12, 0, 0);
            // State 1 done, 0 open, -1 cancelled, -2 unaudited; isStateDelay -1 early, 1 normal, 2 late.
            Order(co, ct, 1, -1, t0.AddDays(-1), "游戏礼包");
            Order(co, ct, 1, 1, t0);
            Order(co, 0, 1, 2, t0.AddDays(1));
            Order(co, 0, 0, 2, t0.AddHours(1), "游戏礼包");
            Order(co, ct, -1, 0, t0.AddDays(5), "游戏礼包");
            Order(co, 0, -2, 0, t0.AddDays(6));
            Order(other, 0, 1, 1, t0.AddDays(9));
            int g1 = Add("c_Game", "CompanyId", co, "Name", "g1"), g2 = Add("c_Game", "CompanyId", co, "Name", "g2");
            Add("c_GiftBag", "CompanyId", co, "Name", "b1");
            Add("c_Link", "CompanyId", co, "GameId", g1);
            Add("c_Link", "CompanyId", co, "GameId", g1);
            Add("c_Link", "CompanyId", co, "GameId", g2);
            string id = co.ToString();

            // 4 of co's six orders count: the three done ones and the open one, while the
            // cancelled and unaudited ones are left out.
            Assert.Equal(4, clsFuns.GetOrderCount(id));
            Assert.Equal(1, clsFuns.GetCancelOrderCount(id));
            Assert.Equal(1, clsFuns.GetNoAuditOrderCount(id));
            Assert.Equal(1, clsFuns.GetEarlyOrderCount(id));
            Assert.Equal(1, clsFuns.GetNormalOrderCount(id));
            // Two orders carry isStateDelay 2, but only the done one is counted; the open one is
            // not.
            Assert.Equal(1, clsFuns.GetLateOrderCount(id));
            Assert.Equal(2, clsFuns.GetOrderCount(id, t0, t0.AddDays(1)));
            // The count matches ct's two done orders, which belong to co and not to other.
            Assert.Equal(2, clsFuns.GetOrderCount(other.ToString(), ct.ToString()));
            Assert.Equal(2, clsFuns.GetContactCount(id));
            Assert.Equal(2, clsFuns.GetGameCount(id));
            // Counts c_GiftBag rows: one.
            Assert.Equal(1, clsFuns.GetGameBagCount(id));
            Assert.Equal(0, clsFuns.GetOrderCount(empty.ToString()));

            // The newest counted order is t0+1 day; the later cancelled and unaudited orders do
            // not move it.
            Assert.Equal(t0.AddDays(1), clsFuns.GetNewestOrderTime(id));
            // With the type filter the orders are those at t0-1 day, t0+1 hour and the cancelled
            // one at t0+5 days; t0+1 hour wins, so open orders count here and cancelled ones do
            // not.
            Assert.Equal(t0.AddHours(1), clsFuns.GetNewestOrderTime(id, "游戏礼包"));
            Assert.Equal(t0.AddDays(1), db.GetNewestOrderTime(id, ""));
            // A null connection yields the fixed fallback time instead of throwing.
            Assert.Equal(new DateTime(2000, 1, 1), ((IDbInterface)null).GetNewestOrderTime(id, ""));

            clsFuns.UpdateOrderAllInfo(id);
            clsFuns.UpdateContactCount(id);
            clsFuns.UpdateGameCount(id);
            clsFuns.UpdateLinkCount(id, g1.ToString());
            // A company with no orders is given the fixed fallback time, as checked below.
            clsFuns.UpdateNewestOrderTime(empty.ToString());
            var row = db.ReadData("select * from c_Company where id=" + co).Tables[0].Rows[0];
            // BagCount ends as 3, the number of co's orders typed 游戏礼包 in any state, and not the
            // one c_GiftBag row; LinkCount counts all three of co's c_Link rows.
            Assert.Equal(new[] { 4, 1, 1, 1, 1, 3, 2, 2, 3 }, new[] { "orderCount", "CancelOrderCount", "EarlyOrderCount",
                "NormalOrderCount", "LateOrderCount", "BagCount", "contactCount", "GameCount", "LinkCount" }.Select(f => row[f].ToInt()));
            Assert.Equal(t0.AddDays(1), row["NewestOrderTime"]);
            // UpdateLinkCount also writes the game's own count: two links point at g1.
            Assert.Equal(2, Field("c_Game", g1, "LinkCount").ToInt());
            Assert.Equal(new DateTime(2000, 1, 1), Field("c_Company", empty, "NewestOrderTime"));
            // Only co was updated, so other keeps its stored count.
            Assert.Equal(0, Field("c_Company", other, "orderCount").ToInt());
        }

        [Fact]
        public void CompanyContactAndSeatUpdates_ReachTheirRowsOnly()
        {
            int co = Add("c_Company", "name", "old"), other = Add("c_Company", "name", "old");
            int ct = Add("c_Contact", "CompanyId", co, "name", "k");
            // clickCount is stored as a decimal so the small step added by each update below is
            // kept.
            int seat = Add("c_RecSeat", "sName", "s", "clickCount", 1m);
            var day = new DateTime(2024, 6, 3);
            int o1 = Order(co, ct, 0, 0, day, "", seat);
            // 86399 seconds is one second before the next midnight, so this order still falls on
            // the day.
            Order(co, 0, 1, 0, day.AddSeconds(86399), "", seat);
            Order(co, 0, -2, 0, day.AddHours(8), "", seat);
            Order(co, 0, 0, 0, day.AddDays(1), "", seat);
            // o2 shares contact ct but belongs to the other company and has no seat.
            int o2 = Order(other, ct, 0, 0, day.AddDays(-1));
            int g = Add("c_Game", "CompanyId", co, "CompanyName", "old");
            int b = Add("c_GiftBag", "CompanyId", co, "CompanyName", "old");

            // The calls below each write through clsFuns; the assertions then read the rows
            // directly.
            clsFuns.UpdateDefContactId(co.ToString(), ct.ToString());
            clsFuns.UpdateCompanyName(co.ToString(), "新名" + tag);
            // The contact rename reaches o2 although it belongs to another company, because orders
            // are matched by contact id.
            clsFuns.UpdateContactName(ct.ToString(), "李四");
            clsFuns.UpdateRecSeatName(seat.ToString(), "坐席2");
            clsFuns.UpdateRecSeatClickCount(seat.ToString());
            // Two calls raise 1 to 1.002, so each call adds 0.001.
            clsFuns.UpdateRecSeatClickCount(seat.ToString());

            Assert.Equal(ct, Field("c_Company", co, "defContactId").ToInt());
            Assert.Equal("新名" + tag, Field("c_Order", o1, "CompanyName"));
            Assert.Equal("新名" + tag, Field("c_Game", g, "CompanyName"));
            Assert.Equal("新名" + tag, Field("c_GiftBag", b, "CompanyName"));
            // The rename touched only co's rows; o2 keeps the empty name it was inserted with.
            Assert.Equal("", Field("c_Order", o2, "CompanyName"));
            Assert.Equal("李四", Field("c_Order", o2, "ContactName"));
            Assert.Equal("坐席2", Field("c_Order", o1, "RecSeatName"));
            Assert.Equal("", Field("c_Order", o2, "RecSeatName"));
            Assert.Equal(1.002m, Field("c_RecSeat", seat, "clickCount").ToDecimal());

            // The day runs from 00:00 up to, not including, the next 00:00.
            Assert.Equal(2, clsFuns.GetRecSeatCountByDay(seat.ToString(), day.AddHours(15)));
            // The day count of 2 is the open order at midnight and the done one at 23:59:59; the
            // unaudited order is counted only by the no-audit variant, the next-day order by
            // neither, and the hour passed in is ignored.
            Assert.Equal(1, clsFuns.GetNoAuditRecSeatCountByDay(seat.ToString(), day));
            Assert.Equal(0, clsFuns.GetRecSeatCountByDay(seat.ToString(), day.AddDays(-1)));
        }

        [Fact]
        public void Settings_UpdateOrInsertByName_AndReadOrDefault()
        {
            string name = "set" + tag;
            // Before any save the default comes back.
            Assert.Equal("d", clsFuns.GetSetting(name, "d"));
            clsFuns.SaveSetting(name, "a");
            // The second save replaces the value under the same Name, and the quote in it
            // round-trips unchanged.
            clsFuns.SaveSetting(name, "b'c");
            Assert.Equal("b'c", clsFuns.GetSetting(name, "d"));
            // Still one row, so saving updates an existing name instead of inserting another.
            Assert.Equal(1, db.ReadData("select count(*) from Setting where Name='" + name + "'").Tables[0].Rows[0][0].ToInt());
        }

        [Fact]
        public void UpdateRuleScore_KeepsEveryScoreCountthRecordOfTheMonth()
        {
            string user = "u" + tag;
            // With ScoreCount 3, every third record of the month keeps the rule's Score and the
            // others get 0.
            int rule = Add("CustomScoreRule", "Name", tag, "Score", 5m, "ScoreCount", 3);
            int otherRule = Add("CustomScoreRule", "Name", tag, "Score", 5m, "ScoreCount", 1);
            var feb = new DateTime(2024, 2, 1);
            Func<int, string, DateTime, DateTime, int> score = (r, u, date, added) =>
                Add("CustomScore", "RuleId", r, "UserId", u, "ScoreDate", date, "AddTime", added, "Score", 9m);
            // Seven February records inserted out of order; the 5th and 6th share a date and
            // go by AddTime.
            var month = new int[7];
            // Inserted out of order so that row ids do not follow date order.
            foreach (int i in new[] { 4, 0, 6, 2, 5, 1, 3 })
            {
                // i below 5 lands on day 3*i of the month; 5 and 6 share day 15 and differ only by
                // AddTime, i hours after midnight.
                var date = feb.AddDays(i < 5 ? i * 3 : 15);
                month[i] = score(rule, user, date, date.AddHours(i));
            }
            // Each of these misses one condition: a second before the month, the next month,
            // another rule, another user; none may change.
            int[] outside =
            {
                score(rule, user, feb.AddSeconds(-1), feb), score(rule, user, feb.AddMonths(1), feb),
                score(otherRule, user, feb, feb), score(rule, "x" + tag, feb, feb),
            };

            // Any date inside the month selects the month; sorted by ScoreDate then AddTime the
            // records run i=0..6, so the 3rd (i=2) and 6th (i=5) keep 5.
            clsFuns.UpdateRuleScore(db, user, rule, feb.AddDays(20));
            Assert.Equal(new[] { 0, 0, 5, 0, 0, 5, 0 }, month.Select(id => Field("CustomScore", id, "Score").ToInt()));
            Assert.All(outside, id => Assert.Equal(9, Field("CustomScore", id, "Score").ToInt()));

            // A rule scoring 0 zeroes the whole month.
            db.ExecuteNonQuery("update CustomScoreRule set Score=0 where id=" + rule);
            // The date given here is the month's first second and still selects the same month.
            clsFuns.UpdateRuleScore(db, user, rule, feb);
            Assert.All(month, id => Assert.Equal(0, Field("CustomScore", id, "Score").ToInt()));
            // The next-month record is untouched by either call.
            Assert.Equal(9, Field("CustomScore", outside[1], "Score").ToInt());
        }

        [Fact]
        public void UpdateIndex_KeepsOneRowPerGamePerDay()
        {
            // A numeric game id, since it is joined unquoted into the query below.
            string game = (1000000 + Rnd.Next(1000000)).ToString();
            var day = new DateTime(2024, 7, 8);
            clsFuns.UpdateIndex(game, day.AddHours(9), 10);
            // Same day as the previous call, so it replaces that row's value instead of adding a
            // row.
            clsFuns.UpdateIndex(game, day.AddHours(18), 20);
            clsFuns.UpdateIndex(game, day.AddDays(1), 30);
            var rows = db.ReadData("select IndexTime,BIndex from c_GameIndex where GameId=" + game + " order by IndexTime").Tables[0].Rows;
            Assert.Equal(2, rows.Count);
            // IndexTime is stored as the day at midnight, whatever the hour passed.
            Assert.Equal(day, rows[0][0]);
            Assert.Equal(20L, rows[0][1].ToInt64());
            Assert.Equal(day.AddDays(1), rows[1][0]);
            Assert.Equal(30L, rows[1][1].ToInt64());
        }

        [Fact]
        public void Login_MatchesUserAndPassword_AndTellsAnUnreachableDatabase()
        {
            // Login is found by reflection in the assembly that holds clsFuns and invoked
            // statically with false as its third argument.
            var login = typeof(clsFuns).Assembly.GetType("mivoVio.Users.clsUser").GetMethod("Login");
            Func<string, string, int> Login = (u, p) => (int)login.Invoke(null, new object[] { u, p, false });
            Add("users", "userId", "u" + tag, "pwd", "p'w" + tag, "nickname", tag, "Enabled", 0);
            try
            {
                SocketManager.SQLConnStr = TestEnv.SqlCon;
                // 1 for a match; the quote inside the password is matched literally.
                Assert.Equal(1, Login("u" + tag, "p'w" + tag));
                Assert.Equal(0, Login("u" + tag, "pw" + tag));
                // A quote-and-or password answers 0 like any other wrong one.
                Assert.Equal(0, Login("u" + tag, "' or '1'='1"));
                // Port 1 on the loopback address has no server; the short timeout bounds the wait
                // and pooling off keeps a pooled connection from being reused.
                SocketManager.SQLConnStr = "Data Source=127.0.0.1,1;User ID=sa;Password=x;Connect Timeout=3;pooling=false";
                // An unreachable database answers -1, apart from 0 for a wrong password.
                Assert.Equal(-1, Login("u" + tag, "p'w" + tag));
            }
            finally
            {
                // SocketManager.SQLConnStr is static, so it is reset even when an assertion fails.
                SocketManager.SQLConnStr = "";
            }
        }
    }
}
