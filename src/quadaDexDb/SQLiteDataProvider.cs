using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace quadaDexDb
{
    /// <summary>
    /// SQLite数据库。连接文本为"文件路径|..."，路径中的&lt;app&gt;表示程序启动目录。
    /// </summary>
    public class SQLiteDataProvider : IDbInterface
    {
        private SqliteConnection conn = null;

        /// <summary>
        /// 打开(没有时创建)文件，成功返回1。
        /// </summary>
        public int ConnDb(string connStr)
        {
            Free();
            try
            {
                // Native SQLite takes only the platform's own separators.
                string path = connStr.Split('|')[0].Replace("<app>", Application.StartupPath)
                    .Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                conn = new SqliteConnection("Data Source=" + path + ";Version=3;");
                conn.Open();
                return RESULT_PARA.CONN_OK;
            }
            catch
            {
                Free();
                return 0;
            }
        }

        private SqliteCommand NewCommand(string sql, RyQuickSQL rq)
        {
            var cmd = new SqliteCommand(sql, conn);
            if (rq != null)
            {
                foreach (var p in rq.AllParameters())
                {
                    cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value ?? DBNull.Value));
                }
            }
            return cmd;
        }

        public DataSet ReadData(string sql)
        {
            return ReadData(sql, null);
        }

        /// <summary>
        /// 读取数据，出错时返回null。
        /// </summary>
        public DataSet ReadData(string sql, RyQuickSQL rq)
        {
            if (conn == null) return null;
            try
            {
                using (var cmd = NewCommand(sql, rq))
                using (var da = new SqliteDataAdapter(cmd))
                {
                    var ds = new DataSet();
                    da.Fill(ds);
                    return ds;
                }
            }
            catch
            {
                return null;
            }
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null);
        }

        /// <summary>
        /// 执行SQL，返回影响的行数，出错时返回-1。
        /// </summary>
        public int ExecuteNonQuery(string sql, RyQuickSQL rq)
        {
            if (conn == null) return -1;
            try
            {
                using (var cmd = NewCommand(sql, rq))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                return -1;
            }
        }

        public void Free()
        {
            if (conn != null)
            {
                conn.Dispose();
                conn = null;
            }
        }
    }
}
