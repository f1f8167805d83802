/*
 * Names the Hezuo_Contact table and its thirteen columns as string constants; Name is the only one
 * whose value, name, differs from its identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableHezuo_Contact
    {
        public const string TableName = "Hezuo_Contact";
        public const string Name = "name";
        public const string sType = "sType";
        public const string nickname = "nickname";
        public const string day_pv = "day_pv";
        public const string account_des1 = "account_des1";
        public const string account_des2 = "account_des2";
        public const string contact_xml = "contact_xml";
        public const string platform_xml = "platform_xml";
        public const string platform_list = "platform_list";
        public const string AddTime = "AddTime";
        public const string editTime = "editTime";
        /// <summary>
        /// hezuo_editTime and hezuo_count are separate columns from editTime and AddTime above, and
        /// each constant maps to its own column.
        /// </summary>
        public const string hezuo_editTime = "hezuo_editTime";
        public const string hezuo_count = "hezuo_count";
    }
}
