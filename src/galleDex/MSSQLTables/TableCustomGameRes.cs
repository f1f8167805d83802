/*
 * Gives the CustomGameRes table and its seven columns as string constants, each value matching its
 * constant's name exactly.
 */
namespace galleDex.MSSQLTables
{
    public static class TableCustomGameRes
    {
        public const string TableName = "CustomGameRes";
        public const string GameName = "GameName";
        public const string opUser = "opUser";
        public const string DownUrl = "DownUrl";
        public const string GameUrl = "GameUrl";
        public const string State = "State";
        public const string Des = "Des";
        public const string AddTime = "AddTime";
    }
}
