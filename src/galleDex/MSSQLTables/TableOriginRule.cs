namespace galleDex.MSSQLTables
{
    public static class TableOriginRule
    {
        /// <summary>
        /// The table name is "OriginSpiders", not the class name.
        /// </summary>
        public const string TableName = "OriginSpiders";
        public const string Name = "Name";
        /// <summary>
        /// 类型规则
        /// </summary>
        public const string XML = "XML";
        /// <summary>
        /// 示例URL
        /// </summary>
        public const string Url = "Url";
        public const string Des = "Des";
        /// <summary>
        /// 修改规则时间
        /// </summary>
        public const string EditTime = "EditTime";
        public const string Enabled = "Enabled";
        /// <summary>
        /// 添加规则时间
        /// </summary>
        public const string AddTime = "AddTime";
        /// <summary>
        /// 最后更新
        /// </summary>
        public const string LastUpdate = "LastUpdate";
    }
}
