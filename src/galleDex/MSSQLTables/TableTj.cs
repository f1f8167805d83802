/*
 * Names the ryTj table and its five columns as string constants whose values equal their
 * identifiers.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTj
    {
        public const string TableName = "ryTj";
        public const string Name = "Name";
        public const string sType = "sType";
        public const string XML = "XML";
        public const string AddTime = "AddTime";
        public const string UserList = "UserList";
    }
}
