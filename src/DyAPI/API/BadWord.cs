/*
 * Checks a text for sensitive words held in two database tables and reports what was found. Both
 * checks read their rows through Read, split each row's word column with Words, and search the
 * text case-insensitively with IndexOfEx. HaveBadWord gathers the distinct matching words, and the
 * names of the Filter rows they came from, into a BadWordResult. HaveBadWordListPro records every
 * occurrence of MatchRule words, with its position, in a BadWordListResult. A failed connection or
 * an empty table gives an empty result, not an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using galleDex;
using quadaDex;
using quadaDexDb;

namespace DyAPI.API
{
    /// <summary>
    /// 部门敏感词的检查结果：Name为找到的词(用,连接)，Des为命中的过滤项名称(用,连接)。
    /// </summary>
    public class BadWordResult
    {
        public string Name { get; set; } = "";
        public string Des { get; set; } = "";
    }

    /// <summary>
    /// 一次命中：词及其在文本中的位置。
    /// </summary>
    public class BadWordMatch
    {
        public string Word { get; set; } = "";
        public int Index { get; set; }
    }

    /// <summary>
    /// 规则词的检查结果，Des和WordType(规则名)取自第一个命中的规则。
    /// </summary>
    public class BadWordListResult
    {
        public bool Match { get; set; } = false;
        public List<BadWordMatch> MatchList { get; } = new List<BadWordMatch>();
        public string Des { get; set; } = "";
        public string WordType { get; set; } = "";
    }

    /// <summary>
    /// 敏感词检查。Filter.FilterWord和MatchRule.MatchWord可存多个词，以 , ; | 或换行分隔；不区分大小写。
    /// </summary>
    public class BadWord
    {
        /// <summary>
        /// Separators between words in one column, including the full-width comma, so "a，b|c" gives
        /// three words.
        /// </summary>
        private static readonly char[] WordSplit = new char[] { ',', ';', '|', '\r', '\n', '，' };

        /// <summary>
        /// Opens its own connection for each query and frees it whether or not the connection
        /// succeeded; returns null when it can't connect, which HaveData treats like an empty
        /// result.
        /// </summary>
        private static DataSet Read(string sql, RyQuickSQL rq)
        {
            IDbInterface db = Static_Config.DataProvider();
            DataSet ds = null;
            if (db.ConnDb(Static_Config.Process_SQLCon) == RESULT_PARA.CONN_OK)
            {
                ds = db.ReadData(sql, rq);
            }
            db.Free();
            return ds;
        }

        /// <summary>
        /// Blank pieces and surrounding spaces are dropped, so every word yielded has at least one
        /// visible character; a DBNull column becomes an empty string and yields nothing.
        /// </summary>
        private static IEnumerable<string> Words(object text)
        {
            foreach (var w in text.ToString().Split(WordSplit, StringSplitOptions.RemoveEmptyEntries))
            {
                if (w.Trim().Length > 0) yield return w.Trim();
            }
        }

        /// <summary>
        /// 检查该部门启用的过滤词(Filter表)。
        /// </summary>
        public BadWordResult HaveBadWord(int did, string content)
        {
            var res = new BadWordResult();
            content = content ?? "";
            RyQuickSQL rq = new RyQuickSQL("Filter");
            rq.AddParameter("@did", did);
            DataSet ds = Read("select Name,FilterWord from Filter where DivisionDId=@did and Enabled=1", rq);
            if (!ds.HaveData()) return res;
            var found = new List<string>();
            var des = new List<string>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool hit = false;
                foreach (var w in Words(dr["FilterWord"]))
                {
                    // Words are kept as stored in the table, not as spelled in the content:
                    // FilterWord "cheap" found in "Buy CHEAP" adds "cheap".
                    if (content.IndexOfEx(w) < 0) continue;
                    hit = true;
                    if (!found.Contains(w)) found.Add(w);
                }
                string name = dr["Name"].ToString();
                // A row's Name is listed only when at least one of its words hit, and only once
                // even if several rows share it; e.g. rows Spam("cheap;pills") and Ads("sale")
                // checked against "cheap pills" give Name "cheap,pills" and Des "Spam".
                if (hit && name.Length > 0 && !des.Contains(name)) des.Add(name);
            }
            res.Name = string.Join(",", found);
            res.Des = string.Join(",", des);
            return res;
        }

        /// <summary>
        /// 按优先级(大的先)检查启用的规则词(MatchRule表)，每次出现记一次命中；
        /// range为最多收集几个命中的规则(小于1为全部)。
        /// </summary>
        public static BadWordListResult HaveBadWordListPro(int did, string content, int range)
        {
            var res = new BadWordListResult();
            content = content ?? "";
            DataSet ds = Read("select Name,Des,MatchWord from MatchRule where Enabled=1 order by Priority desc", null);
            if (!ds.HaveData()) return res;
            int rules = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int before = res.MatchList.Count;
                foreach (var w in Words(dr["MatchWord"]))
                {
                    // Each search resumes after the end of the previous hit, so occurrences don't
                    // overlap: "aa" in "aaaa" is recorded at 0 and 2. Words never yields an empty
                    // word, so the index always moves forward.
                    for (int i = content.IndexOfEx(w); i >= 0; i = content.IndexOfEx(w, i + w.Length))
                    {
                        res.MatchList.Add(new BadWordMatch { Word = w, Index = i });
                    }
                }
                // A rule with no hit neither counts toward range nor sets Des and WordType.
                if (res.MatchList.Count == before) continue;
                // Rows come in descending Priority, so Des and WordType name the highest-priority
                // rule that hit; later rules only add matches.
                if (!res.Match)
                {
                    res.Match = true;
                    res.Des = dr["Des"].ToString();
                    res.WordType = dr["Name"].ToString();
                }
                rules++;
                // With range 1 the loop stops after the first rule that hit; with 0 or less every
                // rule is checked.
                if (range > 0 && rules >= range) break;
            }
            return res;
        }
    }
}
