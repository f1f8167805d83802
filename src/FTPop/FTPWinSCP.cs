/*
 * Wraps one WinSCP session as an FTP client behind the IFTP interface, turning library results and
 * exceptions into integer status codes and error strings. Open builds session options from an
 * FTPInfo. Open must succeed before any transfer, listing or query method is used, because all of
 * them work on the single session field created with the object. Upload and Download run binary
 * transfers that overwrite existing targets, and Download then checks the result by comparing
 * remote and local sizes. WinSCP progress reports are forwarded through FileTransferProgress, with
 * a path for handlers to cancel the transfer. Dispose closes and disposes the session, while the
 * finalizer leaves it untouched.
 */
using ExtendUI.FTPManager;
using quadaDex;
using System;
using System.Collections.Generic;
using WinSCP;
using RemoteFileInfo = ExtendUI.FTPManager.RemoteFileInfo;

namespace FTPop
{
    public class FTPWinSCP : IFTP, IDisposable
    {
        #region 私有变量
        /// <summary>
        /// Created with the object and reused by every Open call; it is only disposed through
        /// Dispose(true).
        /// </summary>
        private readonly Session session = new Session {  };
        private bool disposed = false;

        #endregion
        public string CurRemoteFolder { get; private set; } = "";

        public int Id { get; set; } = 0;

        /// <summary>
        /// Holds exception messages from Open, Upload, FileLastWriteTime and GetFileInfo; Download
        /// writes to ErrorMsg instead.
        /// </summary>
        public string LastError { get; set; } = "";

        public object Tag { get; set; } = null;
        public string ErrorMsg { get; set; } = "";

        #region 自定义事件
        public event FileTransferProgressEventHandler FileTransferProgress;
        #endregion
        #region 打开/关闭FTP连接
        /// <summary>
        /// Returns 1 only when the session reports itself opened. It returns -1 for a null
        /// argument, for a session that did not open, or for an exception, whose message is kept in
        /// LastError.
        /// </summary>
        public int Open(FTPInfo ftpinfo)
        {
            if (ftpinfo == null) return -1;
            try
            {
                var so = new SessionOptions()
                {
                    Protocol = Protocol.Ftp,
                    HostName = ftpinfo.IP,
                    PortNumber = ftpinfo.Port,
                    UserName = ftpinfo.UserName,
                    Password = ftpinfo.Pwd,
                };
                // Encrypt 0 means plain FTP and 1 means implicit TLS; every other value, such as 2
                // or -1, falls through to explicit TLS.
                if (ftpinfo.Encrypt == 0) so.FtpSecure = FtpSecure.None;               
                else if (ftpinfo.Encrypt == 1)
                    so.FtpSecure = FtpSecure.Implicit;
                else so.FtpSecure = FtpSecure.Explicit;
                // Hooked before every Open, once, so handlers added later still get the progress.
                this.session.FileTransferProgress -= this.Session_FileTransferProgress;
                this.session.FileTransferProgress += this.Session_FileTransferProgress;
                this.session.Open(so);
                if (session.Opened) return 1;
                else return -1;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Translates each WinSCP progress report into this library's event args and raises
        /// FileTransferProgress before returning control to WinSCP.
        /// </summary>
        private void Session_FileTransferProgress(object sender, WinSCP.FileTransferProgressEventArgs e)
        {
            // IsComplete is true only when FileProgress is exactly 1, so a report of 0.999 still
            // counts as in progress.
            var args = new FTPop.FileTransferProgressEventArgs
            {
                Cancel = e.Cancel,
                LocalPath = e.FileName,
                // Unable to set FileName, as getter always returns the full path, regardless of setting
                // https://winscp.net/tracker/show_bug.cgi?id=1441
                FileProgress = e.FileProgress,
                IsComplete = e.FileProgress == 1,
            };
            this.FileTransferProgress?.Invoke(this, args);
            // Cancel is copied back only when it ends up true, so a handler can add a cancellation
            // but cannot clear one WinSCP already set.
            if (args.Cancel)
            {
                e.Cancel = args.Cancel;
            }
        }

        /// <summary>
        /// Skips Close when no session is open and returns 1 either way.
        /// </summary>
        public int Close()
        {
            if (session.Opened)
                session.Close();
            return 1;
        }
        #endregion

        #region 输入本地路径,上传文件到FTP上

        /// <summary>
        /// 输入本地路径,上传文件到FTP上
        /// </summary>
        /// <param name="localPath">本地路径2</param>
        /// <param name="remotePath">FTP路径2</param>
        /// <returns></returns>
        public int Upload(string localPath, string remotePath)
        {
            try
            {
                TransferOptions transferOptions = new TransferOptions();
                transferOptions.TransferMode = TransferMode.Binary;
                transferOptions.OverwriteMode = OverwriteMode.Overwrite;

                TransferOperationResult transferResult;
                // Passing false keeps the local source file in place, and OverwriteMode.Overwrite
                // replaces any existing remote file.
                transferResult = session.PutFiles(localPath, remotePath, false, transferOptions);
                // Check throws on a transfer failure, which lands in the catch block below with -2
                // and the message stored in LastError.
                transferResult.Check();
                return transferResult.IsSuccess ? 1 : -1;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return -2;
            }
        }
        #endregion


        #region 析构函数/Dispose
        /// <summary>
        /// 析构函数
        /// </summary>
        ~FTPWinSCP()
        {
            // On the finalizer path, Dispose(false) only marks the object disposed and does not
            // touch the session.
            Dispose(false);
        }

        /// <summary>
        /// Free资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion




        #region 下载FTP文件到本地
        /// <summary>
        /// 下载FTP文件
        /// </summary>
        /// <param name="remotePath">FTP路径</param>
        /// <param name="localPath">本地路径</param>
        /// <returns></returns>
        public int Download(string remotePath, string localPath)
        {
            // Creates the local target folder first so GetFiles has somewhere to write; for
            // example, a target of C:\a\b\f.txt creates C:\a\b if it is absent.
            if (!RyFiles.FileOrDirExist(System.IO.Path.GetDirectoryName(localPath)))
                RyFiles.CreateDirectory(System.IO.Path.GetDirectoryName(localPath));
            try
            {
                TransferOptions transferOptions = new TransferOptions();
                transferOptions.TransferMode = TransferMode.Binary;
                transferOptions.OverwriteMode = OverwriteMode.Overwrite;

                TransferOperationResult transferResult;

                transferResult = session.GetFiles(remotePath, localPath, false, transferOptions);
                // Throw on any error
                transferResult.Check();
                if (transferResult.IsSuccess)
                {
                    // Verifies completeness by size. Because FileSize returns -1 when the remote
                    // lookup fails, a failed query also yields -3. For example, 1024 remote bytes
                    // against 1000 local bytes gives -3 and sets ErrorMsg.
                    if (FileSize(remotePath) == RyFiles.GetFileSize(localPath))
                        return 1;
                    else { ErrorMsg = "文件不完整。"; return -3; }
                }
                else return -2;
            }
            catch (Exception exception)
            {
                // Exceptions here go to ErrorMsg rather than LastError, and the method then
                // returns -1.
                ErrorMsg = exception.Message;
            }
            return -1;
        }
        #endregion
        #region 返回当前FTP大小

        /// <summary>
        /// Returns the remote length in bytes, or -1 whenever the lookup throws for any reason.
        /// </summary>
        public long FileSize(string remotePath)
        {
            try
            {
                return session.GetFileInfo(remotePath).Length;
            }
            catch
            {
                return -1;
            }
        }
        #endregion


        #region 删除文件
        /// <summary>
        /// Has no exception handling, so WinSCP errors reach the caller; it returns 1 only when the
        /// removal result reports success.
        /// </summary>
        public int RemoveFiles(string remotePath)
        {
            RemovalOperationResult removalResult;
            removalResult = session.RemoveFiles(remotePath);
            return removalResult.IsSuccess ? 1 : -1;
        }


        /// <summary>
        /// Returns 1 whenever MoveFile does not throw; any failure surfaces as an exception.
        /// </summary>
        public int MoveFile(string fromPath, string toPath)
        {
            session.MoveFile(fromPath, toPath);
            return 1;

        }
        #endregion
        #region 文件/目录是否存在

        /// <summary>  
        /// 判断文件或目录是否存在  
        /// </summary>  
        public bool FileExists(string remotePath)
        {
            return session.FileExists(remotePath);
        }
        #endregion

        #region 创建目录  
        /// <summary>  
        /// 创建目录  
        /// </summary>  
        public bool CreateDir(string remotePath)
        {
            try
            {
                session.CreateDirectory(remotePath);
                // Success is confirmed by a follow-up existence check rather than taken from
                // CreateDirectory; any exception yields false.
                return FileExists(remotePath);
            }
            catch { return false; }
        }
        #endregion  
        #region 得到当前参数路径的最后更新时间
        /// <summary>
        /// 得到当前路径的最后更新时间.
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        public DateTime FileLastWriteTime(string remotePath)
        {
            try
            {
                return session.GetFileInfo(remotePath).LastWriteTime;
            }
            catch (Exception exception)
            {
                LastError = exception.Message;
                // On failure, returns the fixed value 1 January 2000 and stores the message in
                // LastError.
                return new DateTime(2000, 1, 1);
            }
        }
        #endregion
        #region 显示文件清单到List中 WinSCP.RemoteDirectoryInfo
        /// <summary>
        /// 获取当前参数下的文件清单
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        public RemoteFileInfo GetFileInfo(string remotePath)
        {
            try
            {
                var r = session.GetFileInfo(remotePath);
                // Copies the name, length, write time and directory flag; unlike ListDirectory,
                // FullName is not set here.
                var rr = new RemoteFileInfo();
                rr.LastWriteTime = r.LastWriteTime;
                rr.Length = r.Length;
                rr.Name = r.Name;
                rr.IsDirectory = r.IsDirectory;
                return rr;
            }
            catch (Exception exception)
            {
                LastError = exception.Message;
            }
            // On failure, a freshly constructed RemoteFileInfo with default field values is
            // returned after LastError is set.
            return new RemoteFileInfo();
        }
        /// <summary>  
        /// 获取当前目录下明细(包含文件和文件夹)  
        /// </summary>  
        public List<RemoteFileInfo> ListDirectory(string CurFolder)
        {
            List<RemoteFileInfo> fileList = new List<RemoteFileInfo>();
            // Has no exception handling, so a listing error reaches the caller. Each WinSCP entry
            // becomes one RemoteFileInfo, including FullName, in the order of the listing.
            RemoteDirectoryInfo ds = session.ListDirectory(CurFolder);
            for (var i = 0; i < ds.Files.Count; i++)
            {
                WinSCP.RemoteFileInfo fileInfo = ds.Files[i];
                fileList.Add(new RemoteFileInfo()
                {
                    FullName = fileInfo.FullName,
                    IsDirectory = fileInfo.IsDirectory,
                    Name = fileInfo.Name,
                    Length = fileInfo.Length,
                    LastWriteTime = fileInfo.LastWriteTime
                });
            }
            return fileList;
        }
        #endregion  

        #region 线程及Dispose实现

        /// <summary>
        /// Free实现
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag means only the first call does any work; later calls just set the
            // flag again.
            if (!this.disposed)
            {
                // Only Dispose closes the session: not from the finalizer thread.
                if (disposing) Close();//关闭连接
                        // 如果disposing为true
                if (disposing)
                {
                    session.Dispose();
                    // 释放托管资源.
                }
            }
            this.disposed = true;
        }
        #endregion




    }





}
