/*
 * Turns a list of user ids into their nicknames joined with commas, querying each trimmed id as a
 * string through CentralDb.JoinFirstColumn; unknown ids are left out.
 */
using System.Collections.Generic;

namespace DyAPI.API
{
    /// <summary>
    /// 用户(users表)。
    /// </summary>
    public class UserAPI
    {
        /// <summary>
        /// 以 , ; | 分隔的用户ID列表的昵称，用,连接。
        /// </summary>
        public static string GetListNickName(string ids)
        {
            var list = new List<object>();
            foreach (var id in CentralDb.SplitIds(ids)) list.Add(id.Trim());
            return CentralDb.JoinFirstColumn("select nickname from users where userId=@id", list, ",");
        }
    }
}
