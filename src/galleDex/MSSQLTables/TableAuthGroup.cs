/*
 * Names the auth table and its columns; authName holds the value name, not authName, so the
 * identifier and the column differ.
 */
namespace galleDex.MSSQLTables
{
    public static class TableAuthGroup
    {
        public const string TableName = "auth";
        public const string authName = "name";
        public const string authXML = "authXML";
        public const string isAdmin = "isAdmin";
        public const string AuthDes = "AuthDes";
        public const string Hosts = "Hosts";
    }
}
