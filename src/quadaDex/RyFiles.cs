/*
 * Small file helpers that report failure by return value instead of throwing, plus a text reader
 * and a month-start date helper.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace quadaDex
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public static class RyFiles
    {
        public static bool FileOrDirExist(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        public static bool CreateDirectory(string path)
        {
            // An existing directory counts as success; an invalid path or missing rights return
            // false.
            try { Directory.CreateDirectory(path); return true; }
            catch { return false; }
        }

        /// <summary>
        /// 文件大小，文件不存在时返回-1。
        /// </summary>
        public static long GetFileSize(string path)
        {
            // -1 separates a missing file from an empty one (0); a directory path also gives -1,
            // since File.Exists is false for directories.
            return File.Exists(path) ? new FileInfo(path).Length : -1;
        }

        /// <summary>
        /// 读取所有行，文件不存在时返回null。
        /// </summary>
        public static string[] ReadAllLines(string path)
        {
            if (!File.Exists(path)) return null;
            // A byte order mark, when present, still overrides UTF-8.
            return File.ReadAllLines(path, Encoding.UTF8);
        }

        /// <summary>
        /// 运行文件，成功启动返回true。
        /// </summary>
        public static bool RunFile(string path, string args)
        {
            try
            {
                // Shell execution lets a document or folder open with its associated program, not
                // only an executable; any failure to start returns false.
                Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = true });
                return true;
            }
            catch { return false; }
        }
    }

    public static class PelvaBex
    {
        /// <summary>
        /// 读取文本文件(按BOM识别编码，默认UTF-8)。
        /// </summary>
        public static string ReadAllText(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }
    }

    public static class RyDate
    {
        /// <summary>
        /// 所在月份的第一天0点。
        /// </summary>
        public static DateTime GetMonthStart(DateTime date)
        {
            // The time of day is dropped: any moment in a month maps to day 1 at midnight.
            return new DateTime(date.Year, date.Month, 1);
        }
    }
}
