/*
 * Names the hezuo_game table and its columns as string constants, every value spelled exactly like
 * its identifier. These include lower-case ones such as gamename and addtime, unlike the AddTime
 * spelling several other tables here use.
 */
namespace galleDex.MSSQLTables
{
    public static class TableHezuoGame
    {
        /// <summary>
        /// 数据表名
        /// </summary>
        public const string TableName = "hezuo_game";
        /// <summary>
        /// gamename is lower case here, while TableGameRes and TableFengbao spell their similar
        /// column GameName, so the two spellings must not be swapped between tables.
        /// </summary>
        public const string gamename = "gamename";
        /// <summary>
        /// 游戏别名
        /// </summary>
        public const string AliasName = "AliasName";
        public const string gameVer = "gameVer";
        public const string mustUpdate = "mustUpdate";
        public const string gamechannel = "gamechannel";
        public const string did_list = "did_list";
        /// <summary>
        /// 重要游戏
        /// </summary>
        public const string Important = "Important";
        /// <summary>
        /// 是否从联运下架
        /// </summary>
        public const string isDown = "isDown";
        public const string AddrError = "AddrError";
        /// <summary>
        /// 是否备案
        /// </summary>
        public const string Beian = "Beian";
        /// <summary>
        /// 游戏备用下载地址
        /// </summary>
        public const string BackupDownUrl = "BackupDownUrl";
        public const string model = "model";
        /// <summary>
        /// stype is lower case in this table; other tables in this namespace use sType, so a
        /// constant from one table would name a different spelling in another.
        /// </summary>
        public const string stype = "stype";
        public const string downurl_xml = "downurl_xml";
        /// <summary>
        /// addtime and edittime are fully lower case here, unlike the AddTime constants declared
        /// elsewhere in this namespace.
        /// </summary>
        public const string addtime = "addtime";
        public const string edittime = "edittime";
        /// <summary>
        /// user_list and user_list2 are separate columns, as are op_user_list and op_user_list2;
        /// the trailing 2 is part of each value.
        /// </summary>
        public const string user_list = "user_list";
        public const string user_list2 = "user_list2";
        public const string op_json = "op_json";
        public const string op_user_list = "op_user_list";
        public const string op_user_list2 = "op_user_list2";
        public const string des = "des";
        public const string pkgName = "pkgName";
        public const string Company = "Company";
        public const string NewFeature = "NewFeature";
        /// <summary>
        /// process appears with the same spelling in TableTJ_Hezuo and TableTJKeys_Hezuo.
        /// </summary>
        public const string process = "process";
        public const string isAdd = "isAdd";
        public const string addUser = "addUser";
        public const string FileXML = "FileXML";
        public const string PreviewImgFileXML = "PreviewImgFileXML";
        public const string IconUrl = "IconUrl";
        public const string FileSize = "FileSize";
    }
}
