/*
 * Holds the Filter table name and its five column names as string constants, each equal to its own
 * identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableFilter
    {
        public const string TableName = "Filter";
        public const string Name = "Name";
        public const string FilterWord = "FilterWord";
        public const string DivisionDId = "DivisionDId";
        public const string Enabled = "Enabled";
        public const string AddTime = "AddTime";
    }
}
