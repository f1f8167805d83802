/*
 * Helpers for text search and for converting database values that tolerate null. They treat null
 * and DBNull alike and fall back to a default instead of throwing. The search methods use ordinal
 * case-insensitive comparison, and ReplaceEx and GetStr build on the same search.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;

namespace quadaDex
{
    /// <summary>
    /// 常用扩展方法，也可以静态调用。
    /// </summary>
    public static class VarExtension
    {
        /// <summary>
        /// 不区分大小写查找，找不到返回-1。
        /// </summary>
        public static int IndexOfEx(this string text, string find)
        {
            return IndexOfEx(text, find, 0);
        }
        public static int IndexOfEx(this string text, string find, int start)
        {
            // Null text or null find gives -1 instead of an exception; an empty find matches at
            // start.
            if (text == null || find == null) return -1;
            return text.IndexOf(find, start, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 不区分大小写替换全部。
        /// </summary>
        public static string ReplaceEx(this string text, string oldValue, string newValue)
        {
            // Null or empty text, or an empty oldValue, returns the text unchanged; an empty
            // oldValue would otherwise match at every position.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(oldValue)) return text;
            var sb = new StringBuilder();
            int pos = 0, i;
            // Replacements go left to right without overlap, and the search resumes after each
            // match, so "aXbxc" with "x" replaced by "-" gives "a-b-c", and newValue is never
            // searched again.
            while ((i = text.IndexOf(oldValue, pos, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                sb.Append(text, pos, i - pos).Append(newValue);
                pos = i + oldValue.Length;
            }
            return sb.Append(text, pos, text.Length - pos).ToString();
        }

        /// <summary>
        /// 从fromIndex起取startMark与endMark之间的文本；endPos为endMark之后的位置，没找到时返回def且endPos为-1。
        /// </summary>
        public static string GetStr(this string text, string startMark, string endMark, int fromIndex, out int endPos, string def)
        {
            endPos = -1;
            if (text == null) return def;
            // For "<a>1</a>" with marks "<a>" and "</a>" from 0, s becomes 3, e is 4, endPos is 8
            // and the result is "1"; endPos lets a caller continue with the next pair.
            int s = IndexOfEx(text, startMark, fromIndex);
            if (s < 0) return def;
            s += startMark.Length;
            int e = IndexOfEx(text, endMark, s);
            if (e < 0) return def;
            endPos = e + endMark.Length;
            return text.Substring(s, e - s);
        }

        /// <summary>
        /// DBNull counts as empty, so database columns convert the same way null does.
        /// </summary>
        static bool Empty(object o) => o == null || o is DBNull;

        public static int ToInt(this object o) => ToInt(o, 0);
        public static int ToInt(this object o, int def)
        {
            if (Empty(o)) return def;
            // Strings are trimmed and parsed as whole integers, so "12.5" gives def; other types
            // go through Convert, which rounds, e.g. 2.5 gives 2.
            if (o is string s) return int.TryParse(s.Trim(), out int v) ? v : def;
            try { return Convert.ToInt32(o); } catch { return def; }
        }

        public static long ToInt64(this object o) => ToInt64(o, 0);
        public static long ToInt64(this object o, long def)
        {
            if (Empty(o)) return def;
            if (o is string s) return long.TryParse(s.Trim(), out long v) ? v : def;
            try { return Convert.ToInt64(o); } catch { return def; }
        }

        /// <summary>
        /// 时间转为数字(Ticks)。
        /// </summary>
        public static long ToInt64(this DateTime dt) => dt.Ticks;

        public static bool ToBool(this object o) => ToBool(o, false);
        public static bool ToBool(this object o, bool def)
        {
            if (Empty(o)) return def;
            if (o is bool b) return b;
            if (o is string s)
            {
                s = s.Trim();
                if (bool.TryParse(s, out b)) return b;
                // Besides "true" and "false", numeric text counts: "0" is false and "3" is true;
                // other text such as "yes" gives def.
                return long.TryParse(s, out long n) ? n != 0 : def;
            }
            try { return Convert.ToBoolean(o); } catch { return def; }
        }

        public static decimal ToDecimal(this object o) => ToDecimal(o, 0);
        public static decimal ToDecimal(this object o, decimal def)
        {
            if (Empty(o)) return def;
            // Parsed with invariant culture and any number style, so "1,234.5" gives 1234.5
            // whatever the machine's culture.
            if (o is string s) return decimal.TryParse(s.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal v) ? v : def;
            try { return Convert.ToDecimal(o); } catch { return def; }
        }

        /// <summary>
        /// 转为时间，空值或无法转换时为1970-1-1。
        /// </summary>
        public static DateTime ToDateTime(this object o) => ToDateTime(o, new DateTime(1970, 1, 1));
        public static DateTime ToDateTime(this object o, DateTime def)
        {
            if (Empty(o)) return def;
            if (o is DateTime d) return d;
            if (o is string s) return DateTime.TryParse(s.Trim(), out d) ? d : def;
            try { return Convert.ToDateTime(o); } catch { return def; }
        }

        /// <summary>
        /// 数据集的第一个表是否有数据。
        /// </summary>
        public static bool HaveData(this DataSet ds)
        {
            // Accepts null and returns false, so callers can pass the result of a failed read
            // straight in.
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
        }
    }
}
