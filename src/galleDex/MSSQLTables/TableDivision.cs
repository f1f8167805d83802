/*
 * Names the Division table and its three columns as constants; dId and backUrl keep their
 * mixed-case spelling in the stored values.
 */
namespace galleDex.MSSQLTables
{
    public static class TableDivision
    {
        public const string TableName = "Division";
        public const string Name = "Name";
        /// <summary>
        /// 分区Id
        /// </summary>
        public const string dId = "dId";
        /// <summary>
        /// 返回同步URL
        /// </summary>
        public const string backUrl = "backUrl";
    }
}
