namespace galleDex.SQLiteTables
{
    /// <summary>
    /// Name/value settings, read and written through DbOp by Name.
    /// </summary>
    public class TableSet
    {
        public TableSet()
        {

        }
        /// <summary>
        /// MainTable2 is also used by TableRestore.
        /// </summary>
        public static string TableName = "MainTable2";

        /// <summary>
        /// 参数名，可搜索字段
        /// </summary>
        public static string sName = "Name";//可搜索字段

        /// <summary>
        /// 参数值
        /// </summary>
        public static string value = "sValue1";//自由文本
    }
}
