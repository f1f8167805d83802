/*
 * Names the Hezuo table and its eleven columns as string constants whose values equal their
 * identifiers.
 */
namespace galleDex.MSSQLTables
{
    public static class TableHezuo
    {
        public const string TableName = "Hezuo";
        public const string contact_name = "contact_name";
        public const string contact_id = "contact_id";
        /// <summary>
        /// TableHezuo_Contact also declares platform_list and platform_xml, with the same values,
        /// for its own table.
        /// </summary>
        public const string platform_list = "platform_list";
        public const string platform_xml = "platform_xml";
        public const string des = "des";
        public const string addTime = "addTime";
        public const string editTime = "editTime";
        public const string completeTime = "completeTime";
        public const string AddUser = "AddUser";
        public const string op = "op";
        public const string opTime = "opTime";
    }
}
