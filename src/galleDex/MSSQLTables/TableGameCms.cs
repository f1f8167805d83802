/*
 * Names the GameCms table and its eighteen columns as string constants; every other column
 * constant's value equals its identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableGameCms
    {
        public const string TableName = "GameCms";
        /// <summary>
        /// CmsName and CmsUrl are the two constants whose values drop the Cms prefix: the columns
        /// they name are Name and Url.
        /// </summary>
        public const string CmsName = "Name";
        public const string opDate = "opDate";
        public const string opUser = "opUser";
        public const string CmsUrl = "Url";
        public const string PAId = "PAId";
        public const string sType = "sType";
        public const string subType = "subType";
        public const string otherXML = "otherXML";
        public const string AddTime = "AddTime";
        public const string AddUser = "AddUser";
        public const string isAdd = "isAdd";
        public const string Score = "Score";
        public const string noPA = "noPA";
        public const string checkState = "checkState";
        public const string CheckTime = "CheckTime";
        public const string AnswerList = "AnswerList";
        public const string is_include = "is_include";
        public const string DivisionDId = "DivisionDId";
    }
}
