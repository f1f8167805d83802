/*
 * Names the TJKeysUV_Hezuo table and its columns; its TJID constant holds TJKeysID, unlike
 * TableTJUV_Hezuo, whose TJID holds TJID.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTJKeysUV_Hezuo
    {
        public const string TableName = "TJKeysUV_Hezuo";
        public const string TJID = "TJKeysID";
        public const string UV = "UV";
        public const string AddTime = "AddTime";
        public const string edittime = "edittime";
        public const string start_date = "start_date";
    }
}
