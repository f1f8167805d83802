/*
 * Looks up department names and back-office addresses in the central database by department id.
 * Each public method builds a list of ids and hands it, with a one-parameter query, to
 * CentralDb.JoinFirstColumn. That method runs the query once per id over a single connection and
 * joins the first column of each first row. Ids with no row are skipped, so the result may hold
 * fewer names than ids, or be empty.
 */
using System;
using System.Collections.Generic;
using galleDex;
using quadaDex;
using quadaDexDb;

namespace DyAPI.API
{
    /// <summary>
    /// 部门(Division表)。
    /// </summary>
    public class DidAPI
    {
        /// <summary>
        /// 部门，值为Division表的dId。
        /// </summary>
        public enum DidEnum
        {
            Ry3h3 = 1,
            Ry87g = 2,
            Ry87gApp = 3,
            Pelnedex = 4,
            NewSite = 6,
            dzdso = 7
        }

        /// <summary>
        /// Any int converts, including one with no named member, e.g. 5 gives (DidEnum)5; no lookup
        /// is done.
        /// </summary>
        public static DidEnum GetDid(int did)
        {
            return (DidEnum)did;
        }

        /// <summary>
        /// 部门名，没有时返回""。
        /// </summary>
        public static string GetDidName(int did)
        {
            return CentralDb.JoinFirstColumn("select Name from Division where dId=@id", new object[] { did }, ";");
        }

        /// <summary>
        /// 以 , ; | 分隔的部门ID列表的部门名，用;连接。
        /// </summary>
        public static string GetDidListName(string ids)
        {
            var list = new List<object>();
            foreach (var id in CentralDb.SplitIds(ids))
            {
                // Pieces that aren't integers are dropped before querying, so "1;x;2" queries ids
                // 1 and 2 only.
                if (int.TryParse(id, out int n)) list.Add(n);
            }
            return CentralDb.JoinFirstColumn("select Name from Division where dId=@id", list, ";");
        }

        /// <summary>
        /// 该部门的后台网址(Division.backUrl)。
        /// </summary>
        public static string GetSiteUrl(DidEnum did)
        {
            return CentralDb.JoinFirstColumn("select backUrl from Division where dId=@id", new object[] { (int)did }, "");
        }
    }

    /// <summary>
    /// 中央数据库的读取。
    /// </summary>
    internal static class CentralDb
    {
        public static string[] SplitIds(string ids)
        {
            return (ids ?? "").Split(Static_Config.SplitStr, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 对每个id执行sql(@id)，取第一行第一列，找到的用sep连接。
        /// </summary>
        public static string JoinFirstColumn(string sql, IEnumerable<object> ids, string sep)
        {
            var names = new List<string>();
            IDbInterface db = Static_Config.DataProvider();
            // When the connection fails no query runs and the result is an empty string; Free is
            // still called.
            if (db.ConnDb(Static_Config.Process_SQLCon) == RESULT_PARA.CONN_OK)
            {
                foreach (var id in ids)
                {
                    RyQuickSQL rq = new RyQuickSQL("");
                    rq.AddParameter("@id", id);
                    var ds = db.ReadData(sql, rq);
                    // Only the first row's first column counts, and names appear in the order of
                    // the ids.
                    if (ds.HaveData()) names.Add(ds.Tables[0].Rows[0][0].ToString());
                }
            }
            db.Free();
            return string.Join(sep, names);
        }
    }
}
