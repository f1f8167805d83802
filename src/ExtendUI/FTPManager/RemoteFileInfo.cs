/*
 * Holds the name, path, size, last write time and directory flag of one remote file or directory.
 */
using System;

namespace ExtendUI.FTPManager
{
    /// <summary>
    /// 远程文件或目录的信息
    /// </summary>
    public class RemoteFileInfo
    {
        public string FullName { get; set; } = "";
        public string Name { get; set; } = "";
        public bool IsDirectory { get; set; }
        public long Length { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
