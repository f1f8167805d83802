/*
 * Names the Hezuo_Op table and its columns; the three op_ constants hold values without the
 * underscore, namely opName, opTable and opid.
 */
namespace galleDex.MSSQLTables
{
    public static class TableHezuo_Op
    {
        public const string TableName = "Hezuo_Op";
        public const string op_Name = "opName";
        public const string op_Table = "opTable";
        public const string op_id = "opid";
        public const string userId = "userId";
        public const string Des = "Des";
        public const string AddTime = "AddTime";
    }
}
