/*
 * Names the TJ_Hezuo table and its thirty-two columns as string constants; des is the one whose
 * value, Des, differs in case from its identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTJ_Hezuo
    {
        public const string TableName = "TJ_Hezuo";
        public const string sType = "sType";
        public const string Url = "Url";
        public const string sName = "sName";
        public const string UV = "UV";
        public const string IP = "IP";
        public const string IsHezuo = "IsHezuo";
        public const string Is360Hezuo = "Is360Hezuo";
        public const string WordCount = "WordCount";
        /// <summary>
        /// start_date and day_count appear with the same spellings in TableTJKeys_Hezuo, and
        /// start_date also appears in both UV tables.
        /// </summary>
        public const string start_date = "start_date";
        public const string day_count = "day_count";
        public const string AddTime = "AddTime";
        public const string edittime = "edittime";
        /// <summary>
        /// The four Game_ constants pair a name column with a time column, once for create and once
        /// for update, and each value keeps its underscore.
        /// </summary>
        public const string Game_CreateName = "Game_CreateName";
        public const string Game_CreateTime = "Game_CreateTime";
        public const string Game_UpdateName = "Game_UpdateName";
        public const string Game_UpdateTime = "Game_UpdateTime";
        public const string AddUser = "AddUser";
        /// <summary>
        /// 预估内容
        /// </summary>
        public const string YH_Content = "YH_Content";
        public const string YH_Link = "YH_Link";
        /// <summary>
        /// 页面级别
        /// </summary>
        public const string PageLevel = "PageLevel";
        /// <summary>
        /// user_list and op_user_list share their spellings with TableHezuoGame and
        /// TableTJKeys_Hezuo.
        /// </summary>
        public const string user_list = "user_list";
        public const string op_user_list = "op_user_list";
        public const string Did = "Did";
        /// <summary>
        /// des holds Des, so the lower-case identifier does not reflect the column's capital D.
        /// </summary>
        public const string des = "Des";
        /// <summary>
        /// 上周UV的数据
        /// </summary>
        public const string PrevWeek_UV = "PrevWeek_UV";
        public const string process = "process";
        /// <summary>
        /// 来源Id
        /// </summary>
        public const string from_siteid = "from_siteid";
        public const string from_sitename = "from_sitename";
        public const string ism = "ism";
        /// <summary>
        /// 页面更新时间
        /// </summary>
        public const string CheckUpdatetime = "CheckUpdatetime";
        /// <summary>
        /// CheckUpdatetime above ends in a lower-case time while CheckFinalScoreName is camel case
        /// throughout; values must stay exactly as written.
        /// </summary>
        public const string CheckFinalScoreName = "CheckFinalScoreName";
        public const string ContentHaveUrl = "ContentHaveUrl";
    }
}
