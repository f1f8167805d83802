/*
 * Names two tables, PAGroup and PAGroup_History, with their columns as string constants.
 */
namespace galleDex.MSSQLTables
{
    public static class TablePAGroup
    {
        public const string TableName = "PAGroup";
        public const string Name = "Name";
        public const string PAXML = "PAXML";
        public const string AddTime = "AddTime";
    }
    /// <summary>
    /// The history table repeats Name, PAXML and AddTime with identical values and adds PAId and
    /// PADate.
    /// </summary>
    public static class TablePAGroup_History
    {
        public const string TableName = "PAGroup_History";
        public const string Name = "Name";
        public const string PAXML = "PAXML";
        public const string PAId = "PAId";
        public const string PADate = "PADate";
        public const string AddTime = "AddTime";
    }
}
