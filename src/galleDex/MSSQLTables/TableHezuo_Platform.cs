/*
 * Names the Hezuo_platform table, whose value has a lower-case p, and its single column, name.
 */
namespace galleDex.MSSQLTables
{
    public static class TableHezuo_Platform
    {
        public const string TableName = "Hezuo_platform";
        public const string Name = "name";
    }
}
