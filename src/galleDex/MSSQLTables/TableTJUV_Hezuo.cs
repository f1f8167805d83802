/*
 * Names the TJUV_Hezuo table and its five columns as constants, using the same identifiers as
 * TableTJKeysUV_Hezuo.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTJUV_Hezuo
    {
        public const string TableName = "TJUV_Hezuo";
        public const string TJID = "TJID";
        public const string UV = "UV";
        public const string AddTime = "AddTime";
        public const string edittime = "edittime";
        public const string start_date = "start_date";
    }
}
