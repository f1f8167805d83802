/*
 * Gives the MatchRule table name and its column names as string constants; here each constant's
 * value equals its own name.
 */
namespace galleDex.MSSQLTables
{
    public static class MatchRule
    {
        public const string TableName = "MatchRule";
        public const string Name = "Name";
        public const string Des = "Des";
        public const string MatchWord = "MatchWord";
        public const string Enabled = "Enabled";
        public const string Priority = "Priority";
        public const string AddTime = "AddTime";
    }
}
