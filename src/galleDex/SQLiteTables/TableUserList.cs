/*
 * Column map onto MainTable1, which TableOp also maps. The lowercase "name" still addresses the
 * Name column, because SQLite column names are case-insensitive.
 */
namespace galleDex.SQLiteTables
{
    public class TableUserList
    {
        public TableUserList()
        {

        }
        public static string TableName = "MainTable1";
        /// <summary>
        /// 用户名
        /// </summary>
        public static string userName = "name";
        /// <summary>
        /// 登录密码
        /// </summary>
        public static string Pwd = "sValue1";

    }
}
