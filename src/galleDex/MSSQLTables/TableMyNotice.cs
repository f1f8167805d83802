/*
 * Names the MyNotice table and its four columns as constants whose values equal their identifiers.
 */
namespace galleDex.MSSQLTables
{
    public static class TableMyNotice
    {
        public const string TableName = "MyNotice";
        public const string NoticeId = "NoticeId";
        public const string userId = "userId";
        public const string isRead = "isRead";
        public const string addTime = "addTime";
    }
}
