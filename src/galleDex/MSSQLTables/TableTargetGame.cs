/*
 * Holds three table names, TargetGame, TargetGame_New and TargetGame2, alongside a single list of
 * column constants.
 */
namespace galleDex.MSSQLTables
{
    public static class TableTargetGame
    {
        public const string TableName = "TargetGame";
        /// <summary>
        /// No column list is declared per table, only the one below, for whichever of the three
        /// names a caller picks.
        /// </summary>
        public const string TableName_New = "TargetGame_New";
        public const string TableName2 = "TargetGame2";
        public const string Name = "Name";
        public const string Url = "Url";
        public const string UpdateTime = "UpdateTime";
        public const string AddTime = "AddTime";
        public const string UserId = "UserId";
        public const string filter = "filter";
        public const string State = "State";//状态
        public const string DivisionDId = "DivisionDId";
        /// <summary>
        /// From holds mFrom, the same value as TableRule.From; it is the one column constant here
        /// whose value differs from its identifier.
        /// </summary>
        public const string From = "mFrom";//来源
        public const string MarkTime = "MarkTime";//标记为目标游戏时间
        public const string RuleId = "RuleId";
        public const string TypeId = "TypeId";
        public const string MatchName = "MatchName";
        public const string noPC = "noPC";
        public const string TargetGame_Id = "TargetGame_Id";//目标游戏Id
        /// <summary>
        /// 是否入库
        /// </summary>
        public const string ruku = "ruku";
        public const string IsAdd = "IsAdd";
        public const string op_Result = "op_Result";
        public const string IsGetArtice = "IsGetArtice";
    }
}
