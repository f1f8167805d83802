/*
 * Collects the RecentUpdate table name and its column names as constants, each value spelled
 * exactly like its constant.
 */
namespace galleDex.MSSQLTables
{
    public static class RecentUpdate
    {
        /// <summary>
        /// Changing a value here reaches only callers rebuilt afterwards, because C# copies const
        /// strings into every assembly that uses them.
        /// </summary>
        public const string TableName = "RecentUpdate";
        public const string ResName = "ResName";
        public const string TargetName = "TargetName";
        /// <summary>
        /// 创游内容最后更新时间
        /// </summary>
        public const string UpdateTime = "UpdateTime";
        /// <summary>
        /// 目标游戏添加时间
        /// </summary>
        public const string TargetaddTime = "TargetaddTime";
        public const string DivisionDId = "DivisionDId";
        public const string hot = "hot";
        public const string addTime = "addTime";
    }
}
