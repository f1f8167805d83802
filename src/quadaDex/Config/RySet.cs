using System.Windows.Forms;

namespace quadaDex.Config
{
    /// <summary>
    /// 本地路径设置。
    /// </summary>
    public static class RySet
    {
        /// <summary>
        /// 用户数据(词库等)所在文件夹。
        /// </summary>
        public static string UserDbFolderPath { get; set; } = Application.StartupPath + "\\UserDb";

        /// <summary>
        /// 本地SQLite设置库的连接文本："文件路径|..."，路径中的&lt;app&gt;表示程序启动目录。
        /// </summary>
        public static string DbConn { get; set; } = "<app>\\UserDb\\Setting.dat|";
    }
}
