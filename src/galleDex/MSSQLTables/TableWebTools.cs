/*
 * Names the WebTools table and its columns as string constants; Height and Width hold the
 * lower-case values height and width.
 */
namespace galleDex.MSSQLTables
{
    public static class TableWebTools
    {
        public const string TableName = "WebTools";
        public const string sName = "sName";
        public const string Url = "Url";

        public const string ShowDialog = "ShowDialog";
        public const string DivisionDId = "DivisionDId";
        public const string Height = "height";
        public const string Width = "width";
        public const string ToolTipText = "ToolTipText";
        /// <summary>
        /// Hot also names a column in TableKeys, with the same value.
        /// </summary>
        public const string Hot = "Hot";
        public const string AddTime = "AddTime";
    }
}
