/*
 * Names the GameKey table and its five columns; the table value is GameKey although the class name
 * says GameKeys.
 */
namespace galleDex.MSSQLTables
{
    public static class TableGameKeys
    {
        public const string TableName = "GameKey";
        public const string sName = "sName";
        public const string sValue = "sValue";
        public const string UserId = "UserId";
        public const string Did = "Did";
        public const string Des = "Des";
    }
}
