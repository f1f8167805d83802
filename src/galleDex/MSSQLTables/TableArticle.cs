/*
 * Lists the article table's name, which is lower case, and its column names as string constants.
 */
namespace galleDex.MSSQLTables
{
    public static class TableArticle
    {
        public const string TableName = "article";
        /// <summary>
        /// The constant is sName but its value is the lower-case name, so search by the value, not
        /// the identifier, when matching a column to its SQL text.
        /// </summary>
        public const string sName = "name";
        public const string Html = "Html";
        /// <summary>
        /// 用于搜索的字段
        /// </summary>
        public const string Keys = "keys";
        /// <summary>
        /// Keys above likewise holds lower-case keys, while TextIndex and the columns below keep
        /// values equal to their identifiers.
        /// </summary>
        public const string TextIndex = "TextIndex";
        public const string AddTime = "AddTime";
        public const string EditTime = "EditTime";
        public const string UserId = "UserId";
        /// <summary>
        /// 展示优先级
        /// </summary>
        public const string Priority = "Priority";
        /// <summary>
        /// 文章类型,普通文章,包含游戏名规则文章
        /// </summary>
        public const string articleType = "articleType";
    }
}
