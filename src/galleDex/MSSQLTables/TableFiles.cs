/*
 * Names the FileManage table and its columns; sName holds the value Name, so the two spellings
 * differ.
 */
namespace galleDex.MSSQLTables
{
    public static class TableFiles
    {
        public const string TableName = "FileManage";
        public const string sName = "Name";
        public const string FileName = "FileName";
        public const string FileType = "FileType";
        public const string AddUser = "AddUser";
        public const string AddTime = "AddTime";
    }
}
