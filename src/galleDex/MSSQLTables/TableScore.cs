/*
 * Names the CustomScore table and its fourteen columns as string constants, each value equal to
 * its identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableScore
    {
        /// <summary>
        /// The table value CustomScore differs from the class name TableScore, so only the value
        /// names the table in SQL.
        /// </summary>
        public const string TableName = "CustomScore";
        public const string sType = "sType";
        public const string Name = "Name";
        public const string Des = "Des";
        public const string Score = "Score";
        public const string ResId = "ResId";
        public const string RuleId = "RuleId";
        public const string ScoreDate = "ScoreDate";
        public const string UserId = "UserId";
        public const string FileXML = "FileXML";
        public const string Url = "Url";
        public const string AddUser = "AddUser";
        public const string AddTime = "AddTime";
        public const string isAudit = "isAudit";
        public const string DivisionDId = "DivisionDId";
    }
}
