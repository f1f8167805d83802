/*
 * Names the Spiders table and its columns as string constants. The class is TableRule while the
 * table value is Spiders, and From is the one column constant whose value, mFrom, differs from its
 * identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableRule
    {
        public const string TableName = "Spiders";
        public const string Name = "Name";
        /// <summary>
        /// TableTargetGame.From holds the same mFrom value, so both tables have a column spelled
        /// alike.
        /// </summary>
        public const string From = "mFrom";//来源,与目标游戏对应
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
        /// DivisionDId and TypeId also appear in TableScoreRule with identical values, and TypeId
        /// also appears in TableTargetGame.
        /// </summary>
        public const string DivisionDId = "DivisionDId";
        public const string TypeId = "TypeId";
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
        /// <summary>
        /// 仅仅用此规则更新获得新闻,不进行分析营销数据
        /// </summary>
        public const string onlyOrigin = "onlyOrigin";
        /// <summary>
        /// 是否监控此站点的HTML内容,是否添加到预览
        /// </summary>
        public const string MonHtml = "MonHtml";
        /// <summary>
        /// Keep cjNewsContent as written. NewsContentXPath and ContentDelXpath below differ in
        /// case, XPath versus Xpath, and each value must stay exactly as written.
        /// </summary>
        public const string cjNewsContent = "cjNewsContent";
        /// <summary>
        /// 内容位置获取
        /// </summary>
        public const string NewsContentXPath = "NewsContentXPath";
        /// <summary>
        /// 清除内容路径,方便搜索引擎集中关键词集中显示
        /// </summary>
        public const string ContentDelXpath = "ContentDelXpath";
    }
}
