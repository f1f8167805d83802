/*
 * Names the HeadPic table and its columns; sName holds Name and Sex holds lower-case sex, the two
 * constants whose identifiers differ from their values.
 */
namespace galleDex.MSSQLTables
{
    public static class TableHeadPic
    {
        public const string TableName = "HeadPic";
        public const string sName = "Name";
        public const string Keys = "Keys";
        public const string HeadFileName = "HeadFileName";
        public const string Sex = "sex";
        /// <summary>
        /// 关联用户
        /// </summary>
        public const string userId = "userId";
        /// <summary>
        /// 系统自带
        /// </summary>
        public const string isSystem = "isSystem";
        public const string addTime = "addTime";
    }
}
