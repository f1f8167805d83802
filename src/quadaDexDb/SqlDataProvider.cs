using System;
using System.Data;
using System.Data.SqlClient;

namespace quadaDexDb
{
    /// <summary>
    /// IDbInterface over SQL Server (System.Data.SqlClient).
    /// </summary>
    public class SqlDataProvider : IDbInterface
    {
        SqlConnection conn;

        /// <summary>
        /// Opens the connection; RESULT_PARA.CONN_OK when connected, 0 when not.
        /// </summary>
        public int ConnDb(string connStr)
        {
            Free();
            try
            {
                conn = new SqlConnection(connStr);
                conn.Open();
                return RESULT_PARA.CONN_OK;
            }
            catch
            {
                Free();
                return 0;
            }
        }

        SqlCommand NewCommand(string sql, RyQuickSQL rq)
        {
            var cmd = new SqlCommand(sql, conn);
            if (rq != null)
            {
                foreach (var p in rq.AllParameters())
                {
                    cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                }
            }
            return cmd;
        }

        public DataSet ReadData(string sql) => ReadData(sql, null);

        /// <summary>
        /// The rows of sql; an empty DataSet when it fails.
        /// </summary>
        public DataSet ReadData(string sql, RyQuickSQL rq)
        {
            var ds = new DataSet();
            try
            {
                using (var cmd = NewCommand(sql, rq))
                using (var da = new SqlDataAdapter(cmd))
                {
                    da.Fill(ds);
                }
            }
            catch
            {
                ds = new DataSet();
            }
            return ds;
        }

        public int ExecuteNonQuery(string sql) => ExecuteNonQuery(sql, null);

        /// <summary>
        /// The rows affected; -1 when it fails.
        /// </summary>
        public int ExecuteNonQuery(string sql, RyQuickSQL rq)
        {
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
