/*
 * Holds a user's identity and permission XML, and answers permission lookups from a Storage parsed
 * from that XML.
 */
namespace quadaDex
{
    /// <summary>
    /// 一个用户(或权限组)的权限。AuthXML形如 &lt;auth&gt;&lt;item name="Del" value="1"/&gt;&lt;/auth&gt;，
    /// 来自users或auth表的authXML列。
    /// </summary>
    public class RyAuthority
    {
        private Storage storage = new Storage("<auth/>");
        private string authXML = "<auth/>";

        public string UserId { get; set; } = "";
        public string UserName { get; set; } = "";
        /// <summary>
        /// 1为管理员。
        /// </summary>
        public int AdminAuth { get; set; } = 0;

        /// <summary>
        /// 权限XML文本，设置时即解析。
        /// </summary>
        public string AuthXML
        {
            get { return authXML; }
            set
            {
                authXML = value ?? "";
                // The XML is reparsed on every set, so lookups always follow the current text;
                // null or unparsable XML leaves an empty document, in which every lookup returns
                // the default.
                storage = new Storage(authXML);
            }
        }

        /// <summary>
        /// 取权限值，没有设置时返回def。
        /// </summary>
        public string GetAuthority(string name, string def)
        {
            // With AuthXML <auth><item name="Del" value="1"/></auth>, GetAuthority("Del","0")
            // gives "1" and GetAuthority("Edit","0") gives "0".
            if (!storage.SelectNode2("name", name)) return def;
            return storage.GetAttrValue("value", def);
        }
    }
}
