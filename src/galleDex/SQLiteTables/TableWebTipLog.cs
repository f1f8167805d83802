namespace galleDex.SQLiteTables
{
    /// <summary>
    /// Column map for the tip log table, which shares its physical table MainTable4 with
    /// TableNoDown.
    /// </summary>
    public class TableWebTipLog
    {
        public TableWebTipLog()
        {

        }
        /// <summary>
        /// MainTable4 is also used by TableNoDown.
        /// </summary>
        public static string TableName = "MainTable4";

        /// <summary>
        /// 提示名
        /// </summary>
        public static string sName = "Name";//可搜索字段

        /// <summary>
        /// 是否用XML生成
        /// </summary>
        public static string IsXML = "IntData1";//整数

        /// <summary>
        /// 提示ID 网速专业版10048 网速网页工具1001 文章去重1002
        /// </summary>
        public static string TipId = "IntData2";//整数

        /// <summary>
        /// XML配置文本
        /// </summary>
        public static string XML = "sValue2";//自由文本

        /// <summary>
        /// 哪个机器显示提示
        /// </summary>
        public static string FromName = "TD1";//自由文本

        /// <summary>
        /// 指定的URL地址
        /// </summary>
        public static string Url = "sValue1";//自由文本

        /// <summary>
        /// 添加时间
        /// </summary>
        public static string AddTime = "date1";//日期时间
    }
}
