/*
 * Names the HtmlModel table and its five columns; the class is TableHtml but the table value is
 * HtmlModel.
 */
namespace galleDex.MSSQLTables
{
    public static class TableHtml
    {
        public const string TableName = "HtmlModel";
        public const string sName = "sName";
        public const string Html = "Html";
        public const string AddTime = "AddTime";
        public const string UserId = "UserId";
        public const string Exclusive = "Exclusive";
    }
}
