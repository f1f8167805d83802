/*
 * Names the TJKeys_Hezuo table and its columns as string constants; des is the only one whose
 * value, Des, differs in case from its identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTJKeys_Hezuo
    {
        public const string TableName = "TJKeys_Hezuo";
        public const string sName = "sName";
        /// <summary>
        /// UV here and PrevWeek_UV below are separate columns, and TableTJKeysUV_Hezuo declares its
        /// own UV column too.
        /// </summary>
        public const string UV = "UV";
        public const string GroupsKeys = "GroupsKeys";
        public const string GroupsPath = "GroupsPath";
        public const string start_date = "start_date";
        public const string day_count = "day_count";
        public const string AddTime = "AddTime";
        public const string edittime = "edittime";
        public const string AddUser = "AddUser";
        public const string user_list = "user_list";
        public const string op_user_list = "op_user_list";
        public const string des = "Des";
        /// <summary>
        /// 上周UV的数据
        /// </summary>
        public const string PrevWeek_UV = "PrevWeek_UV";
        public const string process = "process";
        public const string Did = "Did";
        /// <summary>
        /// from_siteid, from_sitename and ism match the spellings in TableTJ_Hezuo, which declares
        /// the same three column names.
        /// </summary>
        public const string from_siteid = "from_siteid";
        public const string from_sitename = "from_sitename";
        public const string ism = "ism";
    }
}
