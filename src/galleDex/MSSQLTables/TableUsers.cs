/*
 * Names the users table and its columns as string constants. Many identifiers start with a capital
 * letter while their values do not, as with UserId holding userId, so SQL must use the values.
 */
namespace galleDex.MSSQLTables
{
    public static class TableUsers
    {
        public const string TableName = "users";
        /// <summary>
        /// TableHeadPic, TableMyNotice and TableNotice also spell their user column userId, while
        /// TableArticle and TableReport use UserId.
        /// </summary>
        public const string UserId = "userId";
        public const string NickName = "nickname";
        public const string Pwd = "pwd";
        public const string authGroup = "authGroup";
        public const string Des = "Des";
        public const string authXML = "authXML";
        public const string userInfo = "userInfo";
        /// <summary>
        /// AddTime holds addTime, which differs from the AddTime value in tables such as
        /// TableArticle and TableScore.
        /// </summary>
        public const string AddTime = "addTime";
        /// <summary>
        /// G3H3UserId and FRId are columns separate from UserId, and their values match their
        /// identifiers.
        /// </summary>
        public const string G3H3UserId = "G3H3UserId";
        public const string FRId = "FRId";
        /// <summary>
        /// 该用户站点账号
        /// </summary>
        public const string BDTJSite = "BDTJSite";
        /// <summary>
        /// 用户子账号,一般留空
        /// </summary>
        public const string BDTJSubSite = "BDTJSubSite";
        /// <summary>
        /// BDTJSiteXML and BDTJType sit with BDTJSite and BDTJSubSite, and all four values equal
        /// their identifiers.
        /// </summary>
        public const string BDTJSiteXML = "BDTJSiteXML";
        public const string BDTJType = "BDTJType";
        public const string Enabled = "Enabled";
        public const string HeadPic = "HeadPic";
        /// <summary>
        /// Score holds lower-case score, while the Score constants in TableScore and TableGameCms
        /// hold Score.
        /// </summary>
        public const string Score = "score";
        public const string Keys = "Keys";
        public const string Online = "Online";
        /// <summary>
        /// 在线时长
        /// </summary>
        public const string OnlineMinute = "OnlineMinute";
        public const string DivisionDId = "DivisionDId";
        /// <summary>
        /// 生日
        /// </summary>
        public const string Birth_Day = "Birth_Day";
        /// <summary>
        /// 入职日期
        /// </summary>
        public const string start_work_day = "start_work_day";
        /// <summary>
        /// 上级
        /// </summary>
        public const string Parent_user = "parent_user";
        /// <summary>
        /// 下属人数
        /// </summary>
        public const string sub_userCount = "sub_userCount";
        /// <summary>
        /// 只显示LC数据
        /// </summary>
        public const string OnlyShowFR = "OnlyShowFR";
        /// <summary>
        /// 手机端,用户可以登录的板块
        /// </summary>
        public const string PostList = "postList";
        /// <summary>
        /// 手机端，编辑时间
        /// </summary>
        public const string PbEditTime = "PbEditTime";
    }
}
