/*
 * Names the tasks table and its columns as string constants; several identifiers differ from their
 * values, such as taskDes holding des and TaskState holding state.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTask
    {
        public const string TableName = "tasks";
        public const string taskName = "taskname";
        public const string taskDes = "des";
        public const string taskXML = "taskxml";
        public const string addTime = "addTime";
        public const string editTime = "editTime";
        public const string userId = "userId";
        public const string TaskState = "state";
        /// <summary>
        /// killHtmlTask,浏览器任务
        /// </summary>
        public const string TaskType = "tasktype";
        /// <summary>
        /// isTip, TipTime and FromUrl keep values identical to their identifiers.
        /// </summary>
        public const string isTip = "isTip";
        public const string TipTime = "TipTime";
        public const string FromUrl = "FromUrl";
    }
}
