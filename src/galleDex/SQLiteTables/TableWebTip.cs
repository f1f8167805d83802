namespace galleDex.SQLiteTables
{
    /// <summary>
    /// Column map for web tips. It shares MainTable3 with TablePaiban.
    /// </summary>
    public class TableWebTip
    {
        public TableWebTip()
        {

        }
        public static string TableName = "MainTable3";

        /// <summary>
        /// 提示名
        /// </summary>
        public static string sName = "Name";//可搜索字段

        /// <summary>
        /// 提示内容
        /// </summary>
        public static string WebContent = "sValue1";//自由文本

        /// <summary>
        /// XML配置文本
        /// </summary>
        public static string XML = "sValue2";//自由文本

        /// <summary>
        /// 提示ID 网速专业版10048 网速网页工具1001 文章去重1002
        /// </summary>
        public static string TipType = "IntData1";//整数

        /// <summary>
        /// 是否启用 0不启用 1启用
        /// </summary>
        public static string Enabled = "IntData2";//整数

        /// <summary>
        /// 下次提示时间
        /// </summary>
        public static string NextTipTime = "date1";//日期时间

        /// <summary>
        /// 更新时间
        /// </summary>
        public static string UpdateTime = "date2";//日期时间

        public static string Rule_Id = "TD2";//自由文本

        public static string Des = "TD1";//自由文本
    }
}
