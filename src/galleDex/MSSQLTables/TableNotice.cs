/*
 * Names the Notice table and its columns; Title, Details and DetailsType start with a capital
 * letter, while their stored values start in lower case.
 */
namespace galleDex.MSSQLTables
{
    public static class TableNotice
    {
        public const string TableName = "Notice";
        /// <summary>
        /// Use the constant rather than retyping the column name, so that the lower-case spelling
        /// title is kept.
        /// </summary>
        public const string Title = "title";
        public const string Details = "details";
        /// <summary>
        /// 详细信息的详细类型,Text,html,Image,
        /// </summary>
        public const string DetailsType = "detailsType";
        public const string userId = "userId";
        public const string addTime = "addTime";
        /// <summary>
        /// 通知打开方式,Web,App,Post
        /// </summary>
        public const string OpenAsThing = "OpenAsThing";
        /// <summary>
        /// 打开网址或板块路径
        /// </summary>
        public const string OpenPram = "OpenPram";
    }
}
