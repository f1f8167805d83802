/*
 * Column map onto DbOp's generic MainTable4. TableWebTipLog maps different fields onto the same
 * table and columns.
 */
namespace galleDex.SQLiteTables
{
    public class TableNoDown
    {
        public const string TableName = "MainTable4";
        public const string Name = "Name";
        public const string UserId = "sValue1";//后台用户
        public const string Url = "sValue2";//URL地址
        public const string date = "TD1";//下载日期
        public const string Des = "TD2";//描述
        public const string addTime = "date1";//添加日期


    }
}
