namespace ExtendUI.FTPManager
{
    /// <summary>
    /// 一个FTP连接的信息
    /// </summary>
    public class FTPInfo
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string IP { get; set; } = "";
        public int Port { get; set; } = 21;
        public string UserName { get; set; } = "";
        public string Pwd { get; set; } = "";
        /// <summary>
        /// 加密方式:0不加密,1隐式TLS,2显式TLS
        /// </summary>
        public int Encrypt { get; set; } = 0;
        /// <summary>
        /// 文件名编码,"UTF8"或系统认识的编码名
        /// </summary>
        public string Encoding { get; set; } = "UTF8";
        /// <summary>
        /// 连接后进入的远程目录
        /// </summary>
        public string RemoteDir { get; set; } = "/";
    }
}
