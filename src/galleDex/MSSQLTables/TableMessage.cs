/*
 * Names the TaskMessage table and its five columns as constants, each value spelled exactly like
 * its identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableMessage
    {
        public const string TableName = "TaskMessage";
        public const string taskId = "taskId";
        public const string stepId = "stepId";
        public const string UserId = "UserId";
        public const string msgText = "msgText";
        public const string addTime = "addTime";
    }
}
