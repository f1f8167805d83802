/*
 * Names the CustomScoreRule table and its columns as string constants, each value equal to its
 * identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableScoreRule
    {
        public const string TableName = "CustomScoreRule";
        public const string Name = "Name";
        public const string Des = "Des";
        public const string Score = "Score";
        /// <summary>
        /// ScoreCount is a column separate from Score; both names are kept exactly as written.
        /// </summary>
        public const string ScoreCount = "ScoreCount";
        /// <summary>
        /// 评分人
        /// </summary>
        public const string UserId = "UserId";
        public const string TypeId = "TypeId";
        public const string AddUser = "AddUser";
        public const string Enabled = "Enabled";
        public const string AddTime = "AddTime";
        public const string DivisionDId = "DivisionDId";
    }
}
