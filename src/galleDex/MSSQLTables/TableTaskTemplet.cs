/*
 * Names the taskTemplet table and its columns; tName and tXML hold Name and XML, and AddTime holds
 * lower-case addTime.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTaskTemplet
    {
        public const string TableName = "taskTemplet";
        public const string tName = "Name";
        public const string tXML = "XML";
        public const string taskUsers = "taskUsers";
        public const string userId = "userId";
        public const string AddTime = "addTime";
        public const string Groups = "Groups";
    }
}
