/*
 * Names the f_Fengbao table and its eight columns as string constants, each column value equal to
 * its identifier.
 */
namespace galleDex.MSSQLTables
{
    public static class TableFengbao
    {
        /// <summary>
        /// The table value carries an f_ prefix that the class name lacks, so only this value names
        /// the table.
        /// </summary>
        public const string TableName = "f_Fengbao";
        public const string GameName = "GameName";
        public const string FileName = "FileName";
        public const string FileSize = "FileSize";
        public const string UpFolder = "UpFolder";
        public const string GameUrl = "GameUrl";
        public const string Des = "Des";
        /// <summary>
        /// 跳转的网页地址
        /// </summary>
        public const string wpUrl = "wpUrl";
        public const string AddTime = "AddTime";
    }
}
