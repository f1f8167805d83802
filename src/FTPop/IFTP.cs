using ExtendUI.FTPManager;
using System;
using System.Collections.Generic;

namespace FTPop
{
    /// <summary>
    /// Implementers raise FileTransferProgress with this delegate while a transfer is running.
    /// </summary>
    public delegate void FileTransferProgressEventHandler(object sender, FileTransferProgressEventArgs e);
    
    /// <summary>
    /// FTP文件对象接口,操作文件时通常需要实现此接口
    /// </summary>
    public interface IFTP
    {
        /// <summary>
        /// 打开一个文件链接
        /// </summary>
        /// <param name="ftpinfo"></param>
        /// <returns></returns>
        int Open(FTPInfo ftpinfo);

        /// <summary>
        /// 关闭该文件链接
        /// </summary>
        /// <returns></returns>
        int Close();

        /// <summary>
        /// 获取指定路径下的文件情况
        /// </summary>
        /// <param name="CurFolder"></param>
        /// <returns></returns>
        List<RemoteFileInfo> ListDirectory(string CurFolder);

        /// <summary>
        /// 将本地磁盘文件上传到该文件对象的指定路径
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        int Upload(string localPath, string remotePath);

        /// <summary>
        /// 下载指定路径下的文件到本地
        /// </summary>
        /// <param name="remotePath"></param>
        /// <param name="localPath"></param>
        /// <returns></returns>
        int Download(string remotePath, string localPath);

        /// <summary>
        /// 操作之后的错误信息,通常为空,有错时填入错误信息
        /// </summary>
        string ErrorMsg { get; set; }

        /// <summary>
        /// 移除指定文件
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        int RemoveFiles(string remotePath);

        /// <summary>
        /// 创建一个文件夹
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        bool CreateDir(string remotePath);

        /// <summary>
        /// 移动文件位置,将文件夹下的文件移动到指定文件夹,或移动文件夹
        /// </summary>
        /// <param name="fromPath"></param>
        /// <param name="toPath"></param>
        /// <returns></returns>
        int MoveFile(string fromPath, string toPath);

        /// <summary>
        /// 是否存在指定文件
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        bool FileExists(string remotePath);

        /// <summary>
        /// 获取指定文件大小
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        long FileSize(string remotePath);

        /// <summary>
        /// 获取文件最后修改时间
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        DateTime FileLastWriteTime(string remotePath);
        /// <summary>
        /// 获取远程文件信息
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        RemoteFileInfo GetFileInfo(string remotePath);

        /// <summary>
        /// 操作文件发生变化时响应的事件
        /// </summary>
        event FileTransferProgressEventHandler FileTransferProgress;

        /// <summary>
        /// 文件的Id或者标记
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// 文件的额外信息
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// 最后的错误信息
        /// </summary>
        string LastError { get; set; }
    }
}
