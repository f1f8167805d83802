/*
 * Maps field names onto generic columns of MainTable5, one of the tables that DbOp creates.
 */
namespace galleDex.SQLiteTables
{
    public class TableFengbaoPath
    {
        public const string TableName = "MainTable5";
        public const string Path = "Name";
        public const string addTime = "date1";
    }
}
