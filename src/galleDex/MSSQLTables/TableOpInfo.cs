/*
 * Names the f_opInfo table and its six columns as constants; the table value carries an f_ prefix
 * that its class name lacks.
 */
namespace galleDex.MSSQLTables
{
    public static class TableOpInfo
    {
        public const string TableName = "f_opInfo";
        public const string userId = "userId";
        public const string des = "des";
        public const string dId = "dId";
        public const string opTable = "opTable";
        public const string opId = "opId";
        public const string AddTime = "AddTime";
    }
}
