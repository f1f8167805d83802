namespace galleDex.SQLiteTables
{
    /// <summary>
    /// Column map for the operation log. It shares MainTable1 with TableUserList.
    /// </summary>
    public class TableOp
    {
        public TableOp()
        {

        }

        public static string TableName = "MainTable1";

        /// <summary>
        /// 操作标题
        /// </summary>
        public const string Name = "name";
        /// <summary>
        /// 信息ID
        /// </summary>
        public const string NameId = "sValue1";
        /// <summary>
        /// 分类ID
        /// </summary>
        public const string catalogId = "sValue2";
        /// <summary>
        /// 操作用户
        /// </summary>
        public const string userId = "TD1";
        /// <summary>
        /// 操作时间
        /// </summary>
        public const string opDate = "TD2";
        /// <summary>
        /// 操作内容
        /// </summary>
        public const string opContent = "TD3";
        /// <summary>
        /// 操作类型
        /// </summary>
        public const string tType = "TD4";
    }
}
