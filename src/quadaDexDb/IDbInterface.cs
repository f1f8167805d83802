using System.Data;

namespace quadaDexDb
{
    /// <summary>
    /// Results of the data providers' calls.
    /// </summary>
    public static class RESULT_PARA
    {
        /// <summary>
        /// ConnDb's answer when the connection is open.
        /// </summary>
        public const int CONN_OK = 1;
    }

    /// <summary>
    /// One database connection: connect, read, execute, free.
    /// </summary>
    public interface IDbInterface
    {
        /// <summary>
        /// Opens the connection; 1 (RESULT_PARA.CONN_OK) when connected.
        /// </summary>
        int ConnDb(string connStr);
        DataSet ReadData(string sql);
        /// <summary>
        /// Reads with every field and parameter of rq bound.
        /// </summary>
        DataSet ReadData(string sql, RyQuickSQL rq);
        int ExecuteNonQuery(string sql);
        /// <summary>
        /// Executes with every field and parameter of rq bound; the rows affected.
        /// </summary>
        int ExecuteNonQuery(string sql, RyQuickSQL rq);
        void Free();
    }

    /// <summary>
    /// Helpers shared by the data providers.
    /// </summary>
    public class DataProvider
    {
        /// <summary>
        /// True when the data set has a first table with at least one row.
        /// </summary>
        public bool HaveData(DataSet ds)
        {
            return quadaDex.VarExtension.HaveData(ds);
        }
    }
}
