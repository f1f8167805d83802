/*
 * Names the Report table and its columns as string constants, and every value here equals its
 * identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableReport
    {
        /// <summary>
        /// TableName and the Report column share the value Report, so SQL built from these
        /// constants can contain the same word as both table and column.
        /// </summary>
        public const string TableName = "Report";
        public const string Name = "Name";
        /// <summary>
        /// 报告文本
        /// </summary>
        public const string Report = "Report";
        public const string Format = "Format";
        /// <summary>
        /// 报告类型
        /// </summary>
        public const string sType = "sType";
        /// <summary>
        /// 周报时为本周一日期.月报时为本月一日
        /// </summary>
        public const string startDate = "startDate";
        public const string endDate = "endDate";
        /// <summary>
        /// 核心绩效占比
        /// </summary>
        public const string Score = "Score";
        /// <summary>
        /// 最终提交的评分内容
        /// </summary>
        public const string Json = "Json";
        public const string Wl_Count2 = "Wl_Count2";
        public const string UserId = "UserId";
        public const string AddTime="AddTime";
        public const string EditTime = "EditTime";
        /// <summary>
        /// DivisionDId also names a column in other tables here, such as TableRule and TableScore,
        /// with the same value.
        /// </summary>
        public const string DivisionDId="DivisionDId";
    }
}
