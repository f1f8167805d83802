/*
 * Names the SpidersType table and its five columns as constants; noShow is the only one starting
 * in lower case.
 */
namespace galleDex.MSSQLTables
{
    public static class TableSpidersType
    {
        public const string TableName = "SpidersType";
        public const string Name = "Name";
        public const string Des = "Des";
        public const string DivisionDId = "DivisionDId";
        public const string noShow = "noShow";
        public const string AddTime = "AddTime";
    }
}
