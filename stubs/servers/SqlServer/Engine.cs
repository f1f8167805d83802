// Stand-in for Microsoft SQL Server (tests only): runs the T-SQL the library sends on SQLite
// (Mono.Data.Sqlite), turning the T-SQL forms it uses into SQLite's. Dates are stored as text
// "yyyy-MM-dd HH:mm:ss.fff", so they compare and sort as dates, and travel back as datetime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    class Engine
    {
        const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        const string Now = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
        const RegexOptions I = RegexOptions.IgnoreCase;
        static readonly Regex DateText = new Regex(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}:\d{2}(\.\d+)?)?$");
        static readonly Regex DateLiteral = new Regex(@"^\d{4}[-/]\d{1,2}[-/]\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2}(\.\d{1,3})?)?)?$");
        readonly SqliteConnection db;
        readonly object gate = new object();

        public Engine(string file, string schema)
        {
            db = new SqliteConnection("Data Source=" + file);
            db.Open();
            foreach (var stmt in Split(schema))
            {
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = Translate(stmt, new List<string>());
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs each statement of sql; writes its rows or row count, then the closing DONE
        /// (or RETURNSTATUS and DONEPROC for an RPC). An error stops the batch with an ERROR token.
        /// </summary>
        public void Run(string sql, Dictionary<string, object> pars, TokenWriter w, bool rpc)
        {
            // One lock serializes the batches of every connection, so sessions never run side by
            // side, where SQL Server runs them concurrently.
            lock (gate)
            {
                try
                {
                    foreach (var stmt in Split(sql)) Execute(stmt, pars, w, rpc ? 0xFF : 0xFD);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.Message + "\n  in: " + sql);
                    w.Error(Regex.Replace(ex.Message, @"^SQLite error\s*", "").Trim());
                    w.Done(rpc ? 0xFE : 0xFD, 0x02, 0, 0);
                    return;
                }
                if (rpc)
                {
                    w.ReturnStatus(0);
                    w.Done(0xFE, 0, 0, 0);
                }
                else
                {
                    w.Done(0xFD, 0, 0, 0);
                }
            }
        }

        void Execute(string stmt, Dictionary<string, object> pars, TokenWriter w, int doneToken)
        {
            var names = new List<string>();
            string sql = Translate(stmt, names);
            string verb = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
            // SET and USE get a DONE but are not run, so USE never switches database and SET
            // options have no effect, unlike SQL Server.
            if (verb == "set" || verb == "use")
            {
                w.Done(doneToken, 0x01, 0, 0);
                return;
            }
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var name in names)
                {
                    object v;
                    if (!pars.TryGetValue(name, out v)) throw new Exception("Must declare the scalar variable \"@" + name + "\".");
                    cmd.Parameters.Add(new SqliteParameter("@" + name, ToSqlite(v)));
                }
                using (var r = cmd.ExecuteReader())
                {
                    if (r.FieldCount == 0)
                    {
                        int cur = verb == "insert" ? 0xC3 : verb == "update" ? 0xC5 : verb == "delete" ? 0xC4 : 0;
                        w.Done(doneToken, cur == 0 ? 0x01 : 0x11, cur, cur == 0 ? 0 : r.RecordsAffected);
                        return;
                    }
                    var rows = new List<object[]>();
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                        {
                            try { row[i] = r.GetValue(i); }
                            catch { row[i] = DBNull.Value; }
                        }
                        rows.Add(row);
                    }
                    var cols = new List<Column>();
                    for (int i = 0; i < r.FieldCount; i++) cols.Add(Describe(r.GetName(i), r.GetDataTypeName(i) ?? "", rows, i));
                    w.ColMetaData(cols);
                    foreach (var row in rows) w.Row(cols, row);
                    w.Done(doneToken, 0x11, 0xC1, rows.Count);
                }
            }
        }

        static object ToSqlite(object v)
        {
            if (v is DateTime) return ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (v is decimal || v is float) return Convert.ToDouble(v);
            if (v is bool) return (bool)v ? 1L : 0L;
            return v;
        }

        /// <summary>
        /// The column's TDS type from its declared T-SQL type, or from its values for an
        /// expression; the values are turned into that type in place (null when they don't fit).
        /// </summary>
        static Column Describe(string name, string decl, List<object[]> rows, int i)
        {
            decl = decl.ToLowerInvariant();
            var c = new Column { Name = decl.Length == 0 && name.Contains("(") ? "" : name, Kind = Kind.NVarChar };
            if (decl.Contains("bigint")) c.Kind = Kind.BigInt;
            else if (decl.Contains("int")) c.Kind = Kind.Int;
            else if (decl.Contains("bit")) c.Kind = Kind.Bit;
            else if (decl.Contains("money")) { c.Kind = Kind.Decimal; c.Scale = 4; }
            else if (decl.Contains("decimal") || decl.Contains("numeric"))
            {
                c.Kind = Kind.Decimal;
                var m = Regex.Match(decl, @",\s*(\d+)");
                c.Scale = m.Success ? int.Parse(m.Groups[1].Value) : 0;
            }
            else if (decl.Contains("float") || decl.Contains("real") || decl.Contains("double")) c.Kind = Kind.Float;
            else if (decl.Contains("date") || decl.Contains("time")) c.Kind = Kind.DateTime;
            else if (decl.Length == 0)
            {
                bool any = false, ints = true, nums = true, dates = true;
                foreach (var row in rows)
                {
                    var v = row[i];
                    if (v is DBNull) continue;
                    any = true;
                    ints &= v is long || v is int;
                    nums &= v is long || v is int || v is double;
                    dates &= v is DateTime || (v is string && DateText.IsMatch((string)v));
                }
                if (any) c.Kind = ints ? Kind.Int : nums ? Kind.Float : dates ? Kind.DateTime : Kind.NVarChar;
            }
            foreach (var row in rows)
            {
                if (row[i] is DBNull) continue;
                try { row[i] = Normalize(row[i], c); }
                catch { row[i] = DBNull.Value; }
            }
            return c;
        }

        static object Normalize(object v, Column c)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (c.Kind)
            {
                case Kind.Int:
                case Kind.BigInt:
                    long l = Convert.ToInt64(v, inv);
                    if (l < int.MinValue || l > int.MaxValue) c.Kind = Kind.BigInt;
                    return l;
                case Kind.Bit: return v is bool ? (bool)v : Convert.ToInt64(v, inv) != 0;
                case Kind.Decimal: return Convert.ToDecimal(v, inv);
                case Kind.Float: return Convert.ToDouble(v, inv);
                case Kind.DateTime: return v is DateTime ? (DateTime)v : DateTime.Parse((string)v, inv);
                default: return v is DateTime ? ((DateTime)v).ToString(DateFormat, inv) : Convert.ToString(v, inv);
            }
        }

        /// <summary>
        /// Splits a batch on ';' and on GO lines, outside quotes and comments.
        /// </summary>
        static List<string> Split(string sql)
        {
            var list = new List<string>();
            var cur = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char ch = sql[i];
                if (ch == '\'' || ch == '[' || ch == '"')
                {
                    char end = ch == '[' ? ']' : ch;
                    int j = sql.IndexOf(end, i + 1);
                    if (j < 0) j = sql.Length - 1;
                    cur.Append(sql, i, j - i + 1);
                    i = j;
                }
                else if (ch == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int j = sql.IndexOf('\n', i);
                    i = j < 0 ? sql.Length : j;
                    cur.Append('\n');
                }
                else if (ch == ';' || ((i == 0 || sql[i - 1] == '\n') && Regex.IsMatch(sql.Substring(i, Math.Min(4, sql.Length - i)), @"^go\s*($|\s)", I)))
                {
                    list.Add(cur.ToString());
                    cur.Clear();
                    if (ch != ';') i += 1;
                }
                else cur.Append(ch);
            }
            list.Add(cur.ToString());
            return list.FindAll(s => s.Trim().Length > 0);
        }

        /// <summary>
        /// T-SQL to SQLite for one statement; names gets the parameters it uses (lowercased).
        /// </summary>
        static string Translate(string stmt, List<string> names)
        {
            var lits = new List<string>();
            var sb = new StringBuilder();
            for (int i = 0; i < stmt.Length; i++)
            {
                char ch = stmt[i];
                if (ch == '\'')
                {
                    var lit = new StringBuilder();
                    int j = i + 1;
                    for (; j < stmt.Length; j++)
                    {
                        if (stmt[j] == '\'')
                        {
                            if (j + 1 < stmt.Length && stmt[j + 1] == '\'') { lit.Append('\''); j++; continue; }
                            break;
                        }
                        lit.Append(stmt[j]);
                    }
                    sb.Append('\u0001').Append(lits.Count).Append('\u0002');
                    lits.Add(lit.ToString());
                    i = j;
                }
                else if (ch == '[')
                {
                    int j = stmt.IndexOf(']', i);
                    if (j < 0) j = stmt.Length;
                    sb.Append('"').Append(stmt, i + 1, j - i - 1).Append('"');
                    i = j;
                }
                else sb.Append(ch);
            }
            string code = sb.ToString().Trim();
            code = Regex.Replace(code, @"\bN(?=\u0001)", "");
            code = Regex.Replace(code, @"\bgetdate\s*\(\s*\)", Now, I);
            code = Regex.Replace(code, @"\bisnull\s*\(", "ifnull(", I);
            code = Regex.Replace(code, @"\blen\s*\(", "length(", I);
            code = Regex.Replace(code, @"@@identity\b|\bscope_identity\s*\(\s*\)", "last_insert_rowid()", I);
            code = Regex.Replace(code, @"\bwith\s*\(\s*nolock\s*\)", "", I);
            code = Regex.Replace(code, @"""dbo""\.|\bdbo\.", "", I);
            var top = Regex.Match(code, @"^select\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?\s", I);
            if (top.Success) code = "select " + top.Groups[1].Value + code.Substring(top.Length) + " limit " + top.Groups[2].Value;
            if (Regex.IsMatch(code, @"^create\s+table\s", I))
            {
                code = Regex.Replace(code, @"^create\s+table\s", "create table if not exists ", I);
                code = Regex.Replace(code, @"\b(big)?int\s+identity\s*(\(\s*\d+\s*,\s*\d+\s*\))?(\s+not\s+null)?(\s+primary\s+key)?(\s+(non)?clustered)?", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
                code = Regex.Replace(code, @"\(\s*max\s*\)", "", I);
                // Text columns get SQLite's NOCASE, which folds only ASCII letters, so accented or
                // non-Latin text still compares case-sensitively, unlike the CI_AS collation this
                // server reports.
                code = Regex.Replace(code, @"\b(n?(var)?char(\s*\(\s*\d+\s*\))?|n?text)(?=[\s,)])", "$1 COLLATE NOCASE", I);
            }
            code = Regex.Replace(code, @"(?<![@\w])@(\w+)", m =>
            {
                string n = m.Groups[1].Value.ToLowerInvariant();
                if (!names.Contains(n)) names.Add(n);
                return "@" + n;
            });
            // Date literals take the stored form, so they compare with the dates in the tables.
            return Regex.Replace(code, "\u0001(\\d+)\u0002", m =>
            {
                string lit = lits[int.Parse(m.Groups[1].Value)];
                DateTime d;
                if (DateLiteral.IsMatch(lit) && DateTime.TryParse(lit, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    lit = d.ToString(DateFormat, CultureInfo.InvariantCulture);
                return "'" + lit.Replace("'", "''") + "'";
            });
        }
    }
}
