/*
 * Collects static helpers for a contact, order and company back office that sit on the quadaDexDb
 * layer: a two-stage sensitive-word check, app-name trimming, single-field lookups, row counts,
 * settings storage and the upkeep of summary columns on c_Company, c_Game and c_Order. Most
 * helpers come in two forms. One opens a connection from galleDex.Static_Config with
 * Process_SQLCon, does its work and calls Free. The other takes an IDbInterface the caller has
 * already connected, and never connects or frees it. UpdateOrderAllInfo chains several per-company
 * refreshes over one connection, but the time-bucket counts inside it still open their own
 * connections.
 */
using System;
using System.Collections.Generic;
using quadaDex;

namespace mivoVio.Contact
{
    public static class clsFuns
    {
        #region 敏感词

        /// <summary>
        /// Shared by every caller because the field is static; only the first stage of IsBadWord
        /// uses it, while the second stage calls a static method on the same type.
        /// </summary>
        private static DyAPI.API.BadWord badWord = new DyAPI.API.BadWord();
        /// <summary>
        /// Returns 1 as soon as either stage finds a sensitive word, and 0 otherwise. Both out
        /// values are always assigned: on 0 they stay an empty JArray and an empty string. The
        /// first stage returns a single entry marked "ht" and skips the second. The second stage,
        /// run with the given range, adds one entry per distinct matched word, each marked "ai".
        /// </summary>
        public static int IsBadWord(int did, string content, out Newtonsoft.Json.Linq.JArray BadWordList, out string MgcText, int range = 1)
        {
            BadWordList = new Newtonsoft.Json.Linq.JArray();
            MgcText = "";
            // A non-empty Name counts as a hit. Its leading and trailing commas are trimmed for
            // both MgcText and the Word entry, so a Name of ",x,y," is reported as "x,y".
            var res = badWord.HaveBadWord(did, content);
            if (res.Name.Length > 0)
            {
                MgcText = res.Name.Trim(',');
                var jo = new Newtonsoft.Json.Linq.JObject();
                jo["Word"] = res.Name.Trim(',');
                jo["Des"] = res.Des;
                jo["From"] = "ht";
                BadWordList.Add(jo);
                return 1;
            }
            // Reached only when the instance check found nothing. Des and WordType are read from
            // the result as a whole, so every entry built below carries the same Des and WordType.
            var r = DyAPI.API.BadWord.HaveBadWordListPro(did, content, range);
            if (r.Match)
            {
                // Only the keys matter: the dictionary acts as a set, so a word listed several
                // times in MatchList shows up once in MgcText and once in BadWordList, at the
                // place of its first match.
                var BadWords = new Dictionary<string, int>();
                for (int i = 0; i < r.MatchList.Count; i++)
                {
                    if (BadWords.ContainsKey(r.MatchList[i].Word))
                    {
                        continue;
                    }
                    BadWords[r.MatchList[i].Word] = 1;

                    // Builds a comma-joined summary. With words "a" and "b" and WordType "x" it
                    // grows to "a(x),b(x),", and the Trim below turns it into "a(x),b(x)". With an
                    // empty WordType no brackets are added.
                    MgcText += r.MatchList[i].Word + (r.WordType.Length == 0 ? "" : "(" + r.WordType + ")") + ",";

                    var o = new Newtonsoft.Json.Linq.JObject();
                    o["Word"] = r.MatchList[i].Word;
                    o["Des"] = r.Des;
                    o["WordType"] = r.WordType;
                    o["From"] = "ai";
                    BadWordList.Add(o);
                }
                MgcText = MgcText.Trim(',');
                return 1;
            }
            return 0;
        }

        #endregion

        #region 软件名标准化

        /// <summary>
        /// 根据名称获得app名称（去除最新，XXX下载等）
        /// </summary>
        public static string GetSoftNameByStr(string str)
        {
            // Works on a local copy; a null str makes the first LastIndexOf throw
            // NullReferenceException.
            string appName = str;
            // The markers are applied in this order and each cut is cumulative, so later markers
            // search the already shortened name. "(" is in the list, so everything from the last
            // opening bracket on is dropped as well.
            string[] clearStrList = new string[] { "最新","app", "官方", "手机版", "tv版", "车机版", "车载版", "老版本", "旧版本", "TV电视版", "单机版", "中文版",
                "完整版", "国际服", "渠道服", "手游", "九游版", "果盘版", "免费下载","免费版","微信版","日服版","(","安卓版","汉化版","正版","公测版","精简版"};


            for (int i = 0; i < clearStrList.Length; i++)
            {
                // Matching is ordinal and ignores case, so "APP" and "Tv版" are caught too. The
                // last occurrence is used, so only the tail from that point is removed.
                int pos = appName.LastIndexOf(clearStrList[i], StringComparison.OrdinalIgnoreCase);
                // A marker at position 0 is not cut, so a name that starts with a marker keeps it
                // and never becomes empty here. For example, "XYZapp官方" is cut at "app" (position
                // 3) to "XYZ".
                if (pos > 0)
                {
                    appName = appName.Substring(0, pos);
                }
            }

            // After the list, at most one trailing "下载" is stripped and then at most one trailing
            // "免费", each two characters long. An input that is exactly "下载" ends up as an empty
            // string.
            if (appName.EndsWith("下载"))
            {
                appName = appName.Substring(0, appName.Length - 2);
            }
            if (appName.EndsWith("免费"))
            {
                appName = appName.Substring(0, appName.Length - 2);
            }

            return appName;
        }

        /// <summary>
        /// 根据名称获得关键词
        /// </summary>
        public static string GetKeyNameByStr(string str)
        {
            // Same trimming as GetSoftNameByStr, but with only the two markers below, so edition
            // words such as "手机版" or "官方" stay in the keyword.
            string appName = str;
            string[] clearStrList = new string[] { "最新","app" };
            for (int i = 0; i < clearStrList.Length; i++)
            {
                int pos = appName.LastIndexOf(clearStrList[i], StringComparison.OrdinalIgnoreCase);
                if (pos > 0)
                {
                    appName = appName.Substring(0, pos);
                }
            }

            // Strips the suffixes in the same order as GetSoftNameByStr: one "下载", then one "免费".
            if (appName.EndsWith("下载"))
            {
                appName = appName.Substring(0, appName.Length - 2);
            }
            if (appName.EndsWith("免费"))
            {
                appName = appName.Substring(0, appName.Length - 2);
            }

            return appName;
        }

        #endregion

        #region 昵称获取各种信息

        /// <summary>
        /// Returns the first column of the first users row whose nickname matches, or defvalue when
        /// the connection fails or no row matches. The nickname goes in as a parameter, but
        /// fieldName is placed into the select list as text, so it must be a column name or
        /// expression. This helper builds SqlDataProvider itself rather than going through
        /// Static_Config.DataProvider.
        /// </summary>
        public static string GetUserInfoByNickName(string NickName, string fieldName, string defvalue)
        {
            string value = defvalue;
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.IDbInterface db = new quadaDexDb.SqlDataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("users");
                rq.AddParameter("@userId", NickName);
                System.Data.DataSet ds = db.ReadData("select " + fieldName + " from users where nickname=@userId", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    value = dr[0].ToString();
                }
                ds.Dispose();
            }
            // Free is called whether or not ConnDb succeeded.
            db.Free();
            return value;
        }


        #endregion

        #region 榜单积分

        /// <summary>
        /// 更新积分
        /// </summary>
        public static void UpdateRuleScore(quadaDexDb.IDbInterface db, string UserId, int ruleId, DateTime dt)
        {
            // Recomputes one user's scores for one rule within the calendar month of dt. Rows are
            // kept in ScoreDate then AddTime order, and only every ScoreCount-th row earns the
            // rule's Score. A null db makes the call do nothing.
            if (db == null)
            {
                return;
            }
            var rqPar = new quadaDexDb.RyQuickSQL("CustomScore");
            // date1 and date2 are exactly one month apart. Every query below keeps
            // ScoreDate>=date1 and ScoreDate<date2, so rows from the next month are left out.
            rqPar.AddParameter("date1", quadaDex.RyDate.GetMonthStart(dt));
            rqPar.AddParameter("date2", quadaDex.RyDate.GetMonthStart(dt).AddMonths(1));
            rqPar.AddParameter("UserId", UserId);

            var ds = db.ReadData("select * from CustomScoreRule where id=" + ruleId.ToString());
            decimal Score = 0;
            // A missing rule leaves Score at 0, which takes the zeroing branch below, so this
            // default of 1 only applies when the rule row exists.
            int ScoreCount = 1;
            if (ds.HaveData())
            {
                var dr = ds.Tables[0].Rows[0];
                Score = dr["Score"].ToDecimal();
                ScoreCount = dr["ScoreCount"].ToInt();
            }

            // A rule worth 0, or a rule that was not found, sets Score to 0 on all of the user's
            // rows for this rule in the month, in one update, and stops there.
            if (Score == 0)//积分为0，不处理
            {
                rqPar.AddField("Score", 0);
                db.ExecuteNonQuery(rqPar.GetUpdateSQL() + " where UserId=@UserId and RuleId=" + ruleId.ToString() + " and ScoreDate>=@date1 and ScoreDate<@date2", rqPar);
                return;
            }
            var dsp = db.ReadData("select * from CustomScore where UserId=@UserId and RuleId=" + ruleId.ToString() + " and ScoreDate>=@date1 and ScoreDate<@date2 order by ScoreDate asc,AddTime asc", rqPar);
            if (dsp.HaveData())
            {
                for (int i = 0; i < dsp.Tables[0].Rows.Count; i++)
                {
                    var dr = dsp.Tables[0].Rows[i];
                    // Example with ScoreCount 3 and 7 rows: the 3rd and 6th rows get Score and the
                    // rest get 0, so the 7th earns nothing until two more rows arrive. A
                    // ScoreCount of 1 scores every row; a ScoreCount of 0 makes the modulo throw
                    // DivideByZeroException.
                    if ((i + 1) % ScoreCount == 0)//最后一个设置成该积分
                    {
                        db.ExecuteNonQuery("update CustomScore set Score=" + Score.ToString() + " where id=" + dr["id"].ToString());
                    }
                    else
                    {
                        db.ExecuteNonQuery("update CustomScore set Score=0 where id=" + dr["id"].ToString());
                    }
                }
            }
        }

        #endregion

        #region ID获取字段信息

        /// <summary>
        /// 获得指定表id行 fieldName字段信息
        /// </summary>
        public static string GetInfoById(string TableName, string id, string fieldName)
        {
            // Looks up by the "id" column and falls back to an empty string.
            return GetInfoById(TableName, "id", id, fieldName, "");
        }

        /// <summary>
        /// Opens its own connection, reads the whole row whose fieldId column equals id and returns
        /// fieldName from the first such row. It returns defValue when the connection fails or
        /// nothing matches. TableName and fieldId go into the SQL as text, and id is bound through
        /// a field named after fieldId. A fieldName that is not a column of the row makes the
        /// DataRow indexer throw ArgumentException.
        /// </summary>
        public static string GetInfoById(string TableName, string fieldId, string id, string fieldName, string defValue)
        {
            string value = defValue;
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL(TableName);
                rq.AddField(fieldId, id);
                System.Data.DataSet ds = db.ReadData("select * from " + TableName + " where " + fieldId + "=@" + fieldId, rq);
                if (dp.HaveData(ds))
                {
                    value = ds.Tables[0].Rows[0][fieldName].ToString();
                }
            }
            // Free runs on both the connected and the failed path.
            db.Free();
            return value;
        }

        /// <summary>
        /// Extension form that runs the same lookup on the caller's connection, without ConnDb or
        /// Free. A null db returns defValue at once.
        /// </summary>
        public static string GetInfoById(this quadaDexDb.IDbInterface db, string TableName, string fieldId, string id, string fieldName, string defValue)
        {
            if (db == null)
            {
                return defValue;
            }
            string value = defValue;
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL(TableName);
            rq.AddField(fieldId, id);
            System.Data.DataSet ds = db.ReadData("select * from " + TableName + " where " + fieldId + "=@" + fieldId, rq);
            if (dp.HaveData(ds))
            {
                value = ds.Tables[0].Rows[0][fieldName].ToString();
            }
            return value;
        }

        /// <summary>
        /// 根据渠道ID获取名称
        /// </summary>
        public static string GetCompanyName(string id)
        {
            // Name column of c_Company, or "" when no row matches.
            return GetInfoById("c_Company", id, "name");
        }

        /// <summary>
        /// 根据旗下游戏ID获取名称
        /// </summary>
        public static string GetGameName(string id)
        {
            // Note the column here is "Name", while the contact and company lookups use "name".
            return GetInfoById("c_Game", id, "Name");
        }
        /// <summary>
        /// True only when the company row has NoOrder equal to 1 and the local time now falls
        /// inside the whole-day window from NoOrderStart up to the end of NoOrderEnd. For example,
        /// a start on the 1st and an end on the 3rd give true from midnight of the 1st until just
        /// before midnight of the 4th.
        /// </summary>
        public static bool isNoOrderByCompany(string CompanyId)
        {
            bool ret = false;
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
                rq.AddParameter("@CompanyId", CompanyId);
                System.Data.DataSet ds = db.ReadData("select * from c_Company where id=@CompanyId", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    // Any exception while reading or converting the three columns is swallowed and
                    // leaves the result false, as does a missing company row or a failed
                    // connection.
                    try
                    {
                        DateTime NoOrderStart = dr["NoOrderStart"].ToDateTime().Date;
                        DateTime NoOrderEnd = dr["NoOrderEnd"].ToDateTime().Date;
                        int NoOrder = dr["NoOrder"].ToInt();
                        if (NoOrder == 1)
                        {
                            // Both bounds were reduced to dates, and the end gets one day added,
                            // so the whole last day is included while the comparison uses the
                            // current time.
                            if (DateTime.Now >= NoOrderStart && DateTime.Now < NoOrderEnd.AddDays(1))
                            {
                                ret = true;
                            }

                        }
                    }
                    catch
                    {

                    }
                }
            }
            db.Free();
            return ret;
        }

        /// <summary>
        /// 根据联系人ID获取名称
        /// </summary>
        public static string GetContactName(string id)
        {
            // Name column of the c_Contact row with this id.
            return GetInfoById("c_Contact", id, "name");
        }

        /// <summary>
        /// 根据联系人ID获取配置
        /// </summary>
        public static string GetContactXML(string id)
        {
            // Returns the raw xml column text of the contact; parsing is left to the caller.
            return GetInfoById("c_Contact", id, "xml");
        }


        /// <summary>
        /// 根据坐席ID获取名称
        /// </summary>
        public static string GetRecSeatName(string id)
        {
            // Seat name is stored in the sName column.
            return GetInfoById("c_RecSeat", id, "sName");
        }

        #endregion

        #region 数量获取

        /// <summary>
        /// Runs the given SQL text as is and converts the first cell of the first row with
        /// Convert.ToInt32. If the connection fails or no row comes back, it returns 0. A cell that
        /// is not an integer string makes Convert throw FormatException.
        /// </summary>
        public static int GetCountSQL(string sql)
        {
            string ret = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                System.Data.DataSet ds = db.ReadData(sql);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    ret = dr[0].ToString() + "";
                }
            }
            db.Free();
            return Convert.ToInt32(ret);
        }

        /// <summary>
        /// Binds a single named parameter to a caller-supplied query. The "c_Order" table name
        /// given to RyQuickSQL does not change the query, because the SQL text comes from sql, so
        /// callers counting c_Contact or c_Game rely on it too.
        /// </summary>
        private static int GetCountSQL(string sql, string paramName, string paramValue)
        {
            string ret = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
                rq.AddParameter(paramName, paramValue);
                System.Data.DataSet ds = db.ReadData(sql, rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    ret = dr[0].ToString() + "";
                }
            }
            db.Free();
            return Convert.ToInt32(ret);
        }

        public static int GetContactCount(string CompanyId)
        {
            // Counts every contact of the company.
            return GetCountSQL("select count(*) from c_Contact where CompanyId=@CompanyId", "@CompanyId", CompanyId);
        }
        public static int GetOrderCount(string CompanyId)
        {
            // State>=0 counts as a live order. Cancelled orders (-1) and unaudited ones (-2) are
            // counted by the two helpers below.
            return GetCountSQL("select count(*) from c_Order where CompanyId=@CompanyId and State>=0", "@CompanyId", CompanyId);
        }

        public static int GetCancelOrderCount(string CompanyId)
        {
            return GetCountSQL("select count(*) from c_Order where CompanyId=@CompanyId and State=-1", "@CompanyId", CompanyId);
        }

        public static int GetNoAuditOrderCount(string CompanyId)
        {
            return GetCountSQL("select count(*) from c_Order where CompanyId=@CompanyId and State=-2", "@CompanyId", CompanyId);
        }

        public static int GetGameCount(string CompanyId)
        {
            // Counts c_Game rows of the company.
            return GetCountSQL("select count(*) from c_Game where CompanyId=@CompanyId", "@CompanyId", CompanyId);
        }




        /// <summary>
        /// The three time buckets count only orders with State=1, split by isStateDelay: 2 is late,
        /// -1 is early and 1 is normal.
        /// </summary>
        public static int GetLateOrderCount(string CompanyId)
        {
            return GetOrderCountByTime(CompanyId, "isStateDelay=2");
        }

        public static int GetEarlyOrderCount(string CompanyId)
        {
            return GetOrderCountByTime(CompanyId, "isStateDelay=-1");
        }

        public static int GetNormalOrderCount(string CompanyId)
        {
            return GetOrderCountByTime(CompanyId, "isStateDelay=1");
        }

        /// <summary>
        /// where is added after "and" as raw SQL text, so it must be a complete condition such as
        /// "isStateDelay=1".
        /// </summary>
        public static int GetOrderCountByTime(string CompanyId, string where)
        {
            return GetCountSQL("select count(*) from c_Order where CompanyId=@CompanyId and State=1 and " + where, "@CompanyId", CompanyId);
        }
        #endregion

        #region 数据库记录
        /// <summary>
        /// Acts as an upsert keyed by Name. It first tries an update, and only when ExecuteNonQuery
        /// reports 0 affected rows does it insert a new row with the same Name and sValue. A failed
        /// connection leaves the setting unchanged.
        /// </summary>
        public static void SaveSetting(string sName, string content)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("Setting");
                rq.AddField("Name", sName);
                rq.AddField("sValue", content);
                // Name is in the field list as well as the where clause, so the update rewrites
                // the same key along with sValue.
                int ret = db.ExecuteNonQuery(rq.GetUpdateSQL() + " where Name=@Name", rq);
                if (ret == 0)
                {
                    db.ExecuteNonQuery(rq.GetInsertSQL(), rq);
                }
            }
            db.Free();
        }

        /// <summary>
        /// Reads sValue of the Setting row with this Name, or returns defValue when the connection
        /// fails or no row exists. This is the reading side of SaveSetting.
        /// </summary>
        public static string GetSetting(string sName, string defValue)
        {
            string value = defValue;
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("users");
                rq.AddParameter("@Name", sName);
                System.Data.DataSet ds = db.ReadData("select * from Setting where Name=@Name", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    value = dr["sValue"].ToString();
                }
            }
            db.Free();
            return value;
        }

        #endregion

        #region 数量更新

        /// <summary>
        /// Counts c_GiftBag rows of the company. UpdateBagCount instead counts gift-bag orders in
        /// c_Order.
        /// </summary>
        public static int GetGameBagCount(string CompanyId)
        {
            return GetCountSQL("select count(*) from c_GiftBag where CompanyId=@CompanyId", "@CompanyId", CompanyId);
        }

        /// <summary>
        /// Live orders (State&gt;=0) whose OrderTime falls in the half-open window [start, end), so
        /// an order at exactly end is left out. Adjacent windows therefore never count an order
        /// twice.
        /// </summary>
        public static int GetOrderCount(string CompanyId, DateTime start, DateTime end)
        {
            string ret = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("users");
                rq.AddParameter("@start", start);
                rq.AddParameter("@end", end);
                rq.AddParameter("@CompanyId", CompanyId);
                System.Data.DataSet ds = db.ReadData("select count(*) from c_Order where CompanyId=@CompanyId and OrderTime>=@start and OrderTime<@end and State>=0", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    ret = dr[0].ToString() + "";
                }
            }
            db.Free();
            return Convert.ToInt32(ret);
        }


        public static int GetOrderCount(string CompanyId, string ContactId)
        {
            // Counts by ContactId alone.
            return GetCountSQL("select count(*) from c_Order where ContactId=@ContactId and State>=0", "@ContactId", ContactId);
        }



        /// <summary>
        /// Refreshes the summary columns of one company over a single connection. The steps are the
        /// live order count, the cancelled count, the early, normal and late counts, the newest
        /// order time, and finally the gift-bag order count. Nothing is written when ConnDb fails.
        /// </summary>
        public static void UpdateOrderAllInfo(string CompanyId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                //更新工单数量 
                UpdateOrderCount(db, CompanyId);
                UpdateCancelOrderCount(db, CompanyId);
                UpdateOrderTimeCount(db, CompanyId);
                UpdateNewestOrderTime(db, CompanyId);

                UpdateBagCount(db, CompanyId);
            }
            db.Free();
        }

        /// <summary>
        /// Same chain on the caller's connection. db must not be null: the count updaters skip a
        /// null db through ?., but UpdateOrderTimeCount calls ExecuteNonQuery on it directly.
        /// </summary>
        public static void UpdateOrderAllInfo(quadaDexDb.IDbInterface db, string CompanyId)
        {
             
            //更新工单数量 
            UpdateOrderCount(db, CompanyId);
            UpdateCancelOrderCount(db, CompanyId);
            UpdateOrderTimeCount(db, CompanyId);
            UpdateNewestOrderTime(db, CompanyId);

            UpdateBagCount(db, CompanyId);

        }

        /// <summary>
        /// Connects, refreshes contactCount and frees the connection.
        /// </summary>
        public static void UpdateContactCount(string CompanyId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                UpdateContactCount(db, CompanyId);
            }
            db.Free();
        }
        /// <summary>
        /// Writes the live contact count into c_Company.contactCount. The count read back from the
        /// query is placed into the update as text, and the company id is bound as a parameter.
        /// With a null db the read is skipped.
        /// </summary>
        public static void UpdateContactCount(quadaDexDb.IDbInterface db, string CompanyId)
        {
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
            rq.AddParameter("@CompanyId", CompanyId);
            System.Data.DataSet ds = db?.ReadData("select count(*) from c_Contact where CompanyId=@CompanyId", rq);
            if (dp.HaveData(ds))
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[0];
                string count = dr[0].ToString() + "";
                db.ExecuteNonQuery("update c_Company set contactCount=" + count + " where id=@CompanyId", rq);
            }
        }
        public static void UpdateOrderCount(string CompanyId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                UpdateOrderCount(db, CompanyId);
            }
            db.Free();
        }

        /// <summary>
        /// Same pattern for orderCount, using the State&gt;=0 definition of a live order.
        /// </summary>
        public static void UpdateOrderCount(quadaDexDb.IDbInterface db, string CompanyId)
        {
            string count = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
            rq.AddParameter("@CompanyId", CompanyId);
            System.Data.DataSet ds = db?.ReadData("select count(*) from c_Order where CompanyId=@CompanyId and State>=0", rq);
            if (dp.HaveData(ds))
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[0];
                count = dr[0].ToString() + "";
                db.ExecuteNonQuery("update c_Company set orderCount=" + count + " where id=@CompanyId", rq);
            }
        }

        #region 编码管理

        /// <summary>
        /// Upserts the BIndex value for one game on one calendar day: the time part of date is
        /// dropped, and the existing row for that GameId and day is updated, otherwise a new one is
        /// inserted. "-1" marks that no row was found.
        /// </summary>
        public static void UpdateIndex(string GameId, DateTime date, long index)
        {
            string ret = "-1";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_GameIndex");
                rq.AddParameter("@IndexTime", date.Date);
                rq.AddParameter("@GameId", GameId);
                System.Data.DataSet ds = db.ReadData("select * from c_GameIndex where GameId=@GameId and IndexTime=@IndexTime", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    ret = dr["id"].ToString() + "";
                }
                if (ret != "-1")
                {
                    //更新
                    db.ExecuteNonQuery("update c_GameIndex set BIndex=" + index.ToString() + " where id=" + ret);
                }
                else
                {
                    //新建
                    quadaDexDb.RyQuickSQL rq2 = new quadaDexDb.RyQuickSQL("c_GameIndex");
                    rq2.AddField("BIndex", index);
                    // GameId is stored as an integer here; a value that ToInt cannot parse is
                    // stored as 0.
                    rq2.AddField("GameId", GameId.ToInt(0));
                    rq2.AddField("IndexTime", date.Date);
                    db.ExecuteNonQuery(rq2.GetInsertSQL(), rq2);
                }
            }
            db.Free();
        }
        #endregion
        /// <summary>
        /// Connects, refreshes CancelOrderCount and frees the connection.
        /// </summary>
        public static void UpdateCancelOrderCount(string CompanyId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                UpdateCancelOrderCount(db, CompanyId);
            }
            db.Free();
        }

        /// <summary>
        /// Writes the number of State=-1 orders into c_Company.CancelOrderCount; with a null db the
        /// read is skipped.
        /// </summary>
        public static void UpdateCancelOrderCount(quadaDexDb.IDbInterface db, string CompanyId)
        {
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
            rq.AddParameter("@CompanyId", CompanyId);
            System.Data.DataSet ds = db?.ReadData("select count(*) from c_Order where CompanyId=@CompanyId and State=-1", rq);
            if (dp.HaveData(ds))
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[0];
                string count = dr[0].ToString() + "";
                db.ExecuteNonQuery("update c_Company set CancelOrderCount=" + count + " where id=@CompanyId", rq);
            }
        }

        /// <summary>
        /// Opens its own connection and writes the company's c_Game row count into
        /// c_Company.GameCount.
        /// </summary>
        public static void UpdateGameCount(string CompanyId)
        {
            string count = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
                rq.AddParameter("@CompanyId", CompanyId);
                System.Data.DataSet ds = db.ReadData("select count(*) from c_Game where CompanyId=@CompanyId", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    count = dr[0].ToString() + "";
                    db.ExecuteNonQuery("update c_Company set GameCount=" + count + " where id=@CompanyId", rq);
                }
            }
            db.Free();
        }

        /// <summary>
        /// Refreshes two counters from c_Link in one connection: the company's LinkCount from rows
        /// with this CompanyId, and the game's LinkCount from rows with this GameId. One parameter
        /// set carries both ids to all four statements.
        /// </summary>
        public static void UpdateLinkCount(string CompanyId, string GameId)
        {
            string count = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Link");
                rq.AddParameter("@CompanyId", CompanyId);
                rq.AddParameter("@GameId", GameId);
                System.Data.DataSet ds = db.ReadData("select count(*) from c_Link where CompanyId=@CompanyId", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    count = dr[0].ToString();
                    db.ExecuteNonQuery("update c_Company set LinkCount=" + count + " where id=@CompanyId", rq);
                }
                System.Data.DataSet ds2 = db.ReadData("select count(*) from c_Link where GameId=@GameId", rq);
                if (dp.HaveData(ds2))
                {
                    System.Data.DataRow dr = ds2.Tables[0].Rows[0];
                    count = dr[0].ToString();
                    db.ExecuteNonQuery("update c_Game set LinkCount=" + count + " where id=@GameId", rq);
                }
            }
            db.Free();
        }


        /// <summary>
        /// Connects, refreshes BagCount and frees the connection.
        /// </summary>
        public static void UpdateBagCount(string CompanyId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                UpdateBagCount(db, CompanyId);
            }
            db.Free();
        }

        /// <summary>
        /// Counts the company's c_Order rows whose sType is '游戏礼包' of any State, and writes the
        /// result into c_Company.BagCount.
        /// </summary>
        public static void UpdateBagCount(quadaDexDb.IDbInterface db, string CompanyId)
        {
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
            rq.AddParameter("@CompanyId", CompanyId);
            System.Data.DataSet ds = db?.ReadData("select count(*) from c_Order where CompanyId=@CompanyId and sType='游戏礼包'", rq);
            if (dp.HaveData(ds))
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[0];
                string count = dr[0].ToString() + "";
                db.ExecuteNonQuery("update c_Company set BagCount=" + count + " where id=@CompanyId", rq);
            }
        }


        /// <summary>
        /// Returns the latest OrderTime among the company's live orders. If the connection fails or
        /// no row comes back, it returns 1970-01-01, parsed by Convert.ToDateTime under the current
        /// culture.
        /// </summary>
        public static DateTime GetNewestOrderTime(string CompanyId)
        {
            DateTime ret = Convert.ToDateTime("1970-1-1");
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
                rq.AddParameter("@CompanyId", CompanyId);
                System.Data.DataSet ds = db.ReadData("select max(OrderTime) from c_Order where CompanyId=@CompanyId and State>=0", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    ret = dr[0].ToDateTime();
                }
            }
            db.Free();
            return ret;
        }

        /// <summary>
        /// Same as the one-argument form, narrowed to one sType; a null sType is matched as an
        /// empty string.
        /// </summary>
        public static DateTime GetNewestOrderTime(string CompanyId, string sType)
        {
            DateTime ret = Convert.ToDateTime("1970-1-1");
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
                rq.AddParameter("@sType", sType ?? "");
                rq.AddParameter("@CompanyId", CompanyId);
                System.Data.DataSet ds = db.ReadData("select max(OrderTime) from c_Order where CompanyId=@CompanyId and State>=0 and sType=@sType", rq);
                if (dp.HaveData(ds))
                {
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];
                    ret = dr[0].ToDateTime();
                }
            }
            db.Free();
            return ret;
        }

        /// <summary>
        /// Runs on the caller's connection. A null db returns 2000-01-01, while a connected db with
        /// no result row returns 1970-01-01, so the two fallbacks differ.
        /// </summary>
        public static DateTime GetNewestOrderTime(this quadaDexDb.IDbInterface db, string CompanyId, string sType)
        {
            if (db == null)
            {
                return new DateTime(2000, 1, 1);
            }
            DateTime ret = Convert.ToDateTime("1970-1-1");
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
            rq.AddParameter("@sType", sType ?? "");
            rq.AddParameter("@CompanyId", CompanyId);
            System.Data.DataSet ds = db.ReadData("select max(OrderTime) from c_Order where CompanyId=@CompanyId and State>=0 and sType=@sType", rq);
            if (dp.HaveData(ds))
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[0];
                ret = dr[0].ToDateTime();
            }
            return ret;
        }

        public static void UpdateNewestOrderTime(string CompanyId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                UpdateNewestOrderTime(db, CompanyId);
            }
            db.Free();
        }

        /// <summary>
        /// Copies the company's latest live OrderTime into c_Company.NewestOrderTime. When the
        /// value cannot be read as a date, ToDateTime is given 2000-01-01 to use instead, so a
        /// company without live orders gets that date.
        /// </summary>
        public static void UpdateNewestOrderTime(quadaDexDb.IDbInterface db, string CompanyId)
        {
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
            rq.AddParameter("@CompanyId", CompanyId);
            System.Data.DataSet ds = db?.ReadData("select max(OrderTime) from c_Order where CompanyId=@CompanyId and State>=0", rq);
            if (dp.HaveData(ds))
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[0];
                DateTime ret = dr[0].ToDateTime(new DateTime(2000, 1, 1));
                quadaDexDb.RyQuickSQL rq2 = new quadaDexDb.RyQuickSQL("c_Company");
                rq2.AddField("NewestOrderTime", ret);
                rq2.AddParameter("@CompanyId", CompanyId);
                db.ExecuteNonQuery(rq2.GetUpdateSQL() + " where id=@CompanyId", rq2);
            }
        }

        /// <summary>
        /// Sets which contact is the company's default; both ids are bound as parameters.
        /// </summary>
        public static void UpdateDefContactId(string CompanyId, string ContactId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
                rq.AddParameter("@ContactId", ContactId);
                rq.AddParameter("@CompanyId", CompanyId);
                db.ExecuteNonQuery("update c_Company set defContactId=@ContactId where id=@CompanyId", rq);
            }
            db.Free();
        }
        /// <summary>
        /// Connects, refreshes the three time-bucket columns and frees the connection.
        /// </summary>
        public static void UpdateOrderTimeCount(string CompanyId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                UpdateOrderTimeCount(db, CompanyId);
            }
            db.Free();
        }

        /// <summary>
        /// The three counts come from GetCountSQL, and each opens its own connection. Only the
        /// final update of EarlyOrderCount, NormalOrderCount and LateOrderCount runs on db.
        /// </summary>
        public static void UpdateOrderTimeCount(quadaDexDb.IDbInterface db, string CompanyId)
        {
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
            rq.AddField("EarlyOrderCount", GetEarlyOrderCount(CompanyId));
            rq.AddField("NormalOrderCount", GetNormalOrderCount(CompanyId));
            rq.AddField("LateOrderCount", GetLateOrderCount(CompanyId));
            rq.AddParameter("@CompanyId", CompanyId);
            db.ExecuteNonQuery(rq.GetUpdateSQL() + " where id=@CompanyId", rq);
        }

        /// <summary>
        /// Copies a new company name into the denormalized CompanyName column of c_Order, c_Game
        /// and c_GiftBag. The three updates run one after another, so an error partway leaves the
        /// earlier tables updated. Every exception is swallowed.
        /// </summary>
        public static void UpdateCompanyName(string CompanyId, string CompanyName)
        {
            try
            {
                var db = galleDex.Static_Config.DataProvider();
                if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
                {
                    quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Company");
                    rq.AddParameter("@CompanyName", CompanyName);
                    rq.AddParameter("@CompanyId", CompanyId);
                    db.ExecuteNonQuery("update c_Order set CompanyName=@CompanyName where CompanyId=@CompanyId", rq);
                    db.ExecuteNonQuery("update c_Game set CompanyName=@CompanyName where CompanyId=@CompanyId", rq);
                    db.ExecuteNonQuery("update c_GiftBag set CompanyName=@CompanyName where CompanyId=@CompanyId", rq);
                }
                db.Free();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies a contact's name into ContactName on all of its orders, on a connection of its
        /// own.
        /// </summary>
        public static void UpdateContactName(string ContactId, string ContactName)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
                rq.AddField("ContactName", ContactName);
                rq.AddParameter("@ContactId", ContactId);
                db.ExecuteNonQuery(rq.GetUpdateSQL() + " where ContactId=@ContactId", rq);
            }
            db.Free();
        }

        /// <summary>
        /// Same update on the caller's connection; a null db skips it.
        /// </summary>
        public static void UpdateContactName(quadaDexDb.IDbInterface db, string ContactId, string ContactName)
        {
            quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
            rq.AddField("ContactName", ContactName);
            rq.AddParameter("@ContactId", ContactId);
            db?.ExecuteNonQuery(rq.GetUpdateSQL() + " where ContactId=@ContactId", rq);
        }
        /// <summary>
        /// Copies a seat's name into RecSeatName on all of its orders.
        /// </summary>
        public static void UpdateRecSeatName(string RecSeatId, string RecSeatName)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
                rq.AddField("RecSeatName", RecSeatName);
                rq.AddParameter("@RecSeatId", RecSeatId);
                db.ExecuteNonQuery(rq.GetUpdateSQL() + " where RecSeatId=@RecSeatId", rq);
            }
            db.Free();
        }

        /// <summary>
        /// Adds 0.001 to the seat's clickCount per call, so one thousand calls raise it by 1.
        /// </summary>
        public static void UpdateRecSeatClickCount(string RecSeatId)
        {
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_RecSeat");
                rq.AddParameter("@RecSeatId", RecSeatId);
                db.ExecuteNonQuery("update c_RecSeat set clickCount=clickCount+0.001 where id=@RecSeatId", rq);
            }
            db.Free();
        }

        /// <summary>
        /// Reads the stored iCount column of the seat rather than counting orders. A missing row
        /// gives "0" and so 0, while a value that is not an integer makes Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        public static int GetRecSeatCount(string RecSeatId)
        {
            return Convert.ToInt32(GetInfoById("c_RecSeat", "id", RecSeatId, "iCount", "0"));
        }

        /// <summary>
        /// Counts the seat's live orders (State&gt;=0) on the calendar day of date, from midnight
        /// up to the next midnight. A result that ToInt cannot parse falls back to 0.
        /// </summary>
        public static int GetRecSeatCountByDay(string RecSeatId, DateTime date)
        {
            string str = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
                rq.AddParameter("@date1", date.Date);
                rq.AddParameter("@date2", date.Date.AddDays(1));
                rq.AddParameter("@RecSeatId", RecSeatId);
                System.Data.DataSet ds = db.ReadData("select count(*) from c_Order where OrderTime>=@date1 and OrderTime<@date2 and RecSeatId=@RecSeatId  and State>=0", rq);
                if (dp.HaveData(ds))
                {
                    str = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            db.Free();
            return str.ToInt(0);
        }

        /// <summary>
        /// Same day window, counting only unaudited (State=-2) orders. The result is converted with
        /// Convert.ToInt32 rather than ToInt.
        /// </summary>
        public static int GetNoAuditRecSeatCountByDay(string RecSeatId, DateTime date)
        {
            string str = "0";
            quadaDexDb.DataProvider dp = new quadaDexDb.DataProvider();
            var db = galleDex.Static_Config.DataProvider();
            if (db.ConnDb(galleDex.Static_Config.Process_SQLCon) == quadaDexDb.RESULT_PARA.CONN_OK)
            {
                quadaDexDb.RyQuickSQL rq = new quadaDexDb.RyQuickSQL("c_Order");
                rq.AddParameter("@date1", date.Date);
                rq.AddParameter("@date2", date.Date.AddDays(1));
                rq.AddParameter("@RecSeatId", RecSeatId);
                System.Data.DataSet ds = db.ReadData("select count(*) from c_Order where OrderTime>=@date1 and OrderTime<@date2 and RecSeatId=@RecSeatId  and State=-2", rq);
                if (dp.HaveData(ds))
                {
                    str = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            db.Free();
            return Convert.ToInt32(str);
        }
        #endregion

    }
}
