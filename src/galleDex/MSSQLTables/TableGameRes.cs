/*
 * Names the GameRes table and its columns as string constants. Most values repeat their
 * identifiers, so the few that differ are the ones to watch when matching code to the database.
 */
namespace galleDex.MSSQLTables
{
    public static class TableGameRes
    {
        /// <summary>
        /// The value GameRes differs from the class name TableGameRes; only the value names the
        /// table in SQL.
        /// </summary>
        public const string TableName = "GameRes";
        public const string GameName = "GameName";
        public const string opDate = "opDate";
        public const string opUser = "opUser";
        public const string DownUrl = "DownUrl";
        public const string GameUrl = "GameUrl";
        public const string PAId = "PAId";
        public const string Des = "Des";
        public const string GameDes = "GameDes";
        public const string isAbort = "isAbort";
        public const string isDown = "isDown";
        public const string isAdd = "isAdd";
        /// <summary>
        /// The identifier is isFengbao but the value is all lower case. Code that compares column
        /// names as strings with ordinary equality treats the two spellings as different, so keep
        /// the value exactly as written.
        /// </summary>
        public const string isFengbao = "isfengbao";
        public const string isTest="isTest";
        public const string isUpload = "isUpload";
        public const string isAddAddr = "isAddAddr";
        public const string LastState = "LastState";
        public const string LastUserId = "LastUserId";
        public const string LastTime = "LastTime";
        public const string progress = "progress";
        public const string FileNames = "FileNames";
        public const string FileXML = "FileXML";
        public const string FileSize="FileSize";
        public const string upFolder = "upFolder";
        /// <summary>
        /// 跳转的网页地址
        /// </summary>
        public const string wpUrl = "wpUrl";
        /// <summary>
        /// 更多操作信息.json格式
        /// </summary>
        public const string MoreInfo = "MoreInfo";
        /// <summary>
        /// 添加时间
        /// </summary>
        public const string AddTime = "AddTime";
    }
}
