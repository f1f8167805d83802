/*
 * Names the KeyInfo table and its columns as string constants.
 */
namespace galleDex.MSSQLTables
{
    public static class TableKeys
    {
        public const string TableName = "KeyInfo";
        public const string Des = "Des";
        public const string Url = "Url";
        /// <summary>
        /// Key holds KeyName, so the identifier and the column name differ.
        /// </summary>
        public const string Key = "KeyName";
        public const string sType = "sType";
        public const string sEnabled = "sEnabled";//是否启用
        public const string Hot = "Hot";//此关键词占比多少
        public const string UserId = "UserId";
    }
}
