/*
 * Implements IFTP on top of a FluentFTP FtpClient. Open builds and connects the client from an
 * FTPInfo, keeps that info for later encoding lookups, and moves to its remote folder; the file,
 * directory and transfer methods then call straight through to that same client. Several methods
 * turn errors into integer codes or fallback values, while CreateDir, RemoveFiles, MoveFile,
 * FileExists, ListDirectory and Close let client exceptions through. Uploads and downloads forward
 * FluentFTP progress reports through the FileTransferProgress event. The client exists only after
 * Open, and Close or Dispose ends it.
 */
using ExtendUI;
using ExtendUI.FTPManager;
using FluentFTP;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Security;

namespace FTPop
{
    public class FTPFluentFTP : IFTP, IDisposable
    {
        /// <summary>
        /// Created anew by each Open call and used by every other member; null until Open runs.
        /// </summary>
        private FtpClient conn = null;
        /// <summary>
        /// Kept from Open so that GetEncoding can read the Encoding name when ListDirectory runs.
        /// </summary>
        private FTPInfo _ftpinfo = null;
        /// <summary>
        /// Maps the stored encoding name to an Encoding. Only the exact string "UTF8" gives UTF-8;
        /// any other name goes to Encoding.GetEncoding, which throws for names it does not know.
        /// Needs Open first, since _ftpinfo is null until then.
        /// </summary>
        private System.Text.Encoding GetEncoding()
        {
            if(_ftpinfo.Encoding=="UTF8")
            {
                return System.Text.Encoding.UTF8;
            }
            else
            {
                return System.Text.Encoding.GetEncoding(_ftpinfo.Encoding);
            }
        }
        private void AppendText(string text, Color color)
        {
        }
        /// <summary>
        /// 打开ftp连接
        /// </summary>
        /// <param name="ftpinfo"></param>
        /// <returns>-1错误的连接信息;-2连接出错;1成功;0未知原因失败</returns>
        public int Open(FTPInfo ftpinfo)
        {
            // A null info returns -1 before any field changes, so the client and info from an
            // earlier Open stay in place.
            if (ftpinfo == null) return -1;
            _ftpinfo = ftpinfo;
            // All four timeouts are 1000 * 35 = 35000 ms, i.e. 35 seconds. Passive mode means the
            // client opens the data connections.
            conn = new FtpClient
            {
                Host = _ftpinfo.IP,
                Port = _ftpinfo.Port,
                ConnectTimeout = 1000 * 35,
                DataConnectionConnectTimeout= 1000 * 35,
                DataConnectionReadTimeout= 1000 * 35,
                ReadTimeout= 1000 * 35,
                DataConnectionType= FtpDataConnectionType.PASV,
                Credentials = new System.Net.NetworkCredential(_ftpinfo.UserName, _ftpinfo.Pwd),
            };
            try
            {
                // Encrypt 0 or below leaves the connection plain. 2 selects explicit TLS, and any
                // other positive value, e.g. 1, selects implicit TLS, with the certificate judged
                // by OnValidateCertificate.
                if (_ftpinfo.Encrypt > 0)
                {
                    conn.EncryptionMode = _ftpinfo.Encrypt == 2 ? FtpEncryptionMode.Explicit : FtpEncryptionMode.Implicit;
                    conn.ValidateCertificate += new FtpSslValidation(OnValidateCertificate);
                }
                conn.DataConnectionEncryption = true;
                conn.Connect();
                if (conn.IsConnected)
                {
                    // The move to RemoteDir is inside the try, so a server error here also returns
                    // -2. A null or empty RemoteDir leaves the working folder and CurRemoteFolder
                    // unchanged.
                    ChangeWorkingDirectory(ftpinfo.RemoteDir);
                    conn.DataConnectionType = FtpDataConnectionType.PASV;
                }
            }
            catch
            {
                return -2;
            }
            // -2 comes only from an exception; 0 means Connect returned without error but the
            // client does not report being connected.
            return conn.IsConnected ? 1 : 0;
        }

        private async void AsyncMethod()
        {
            //异步方法测试
            await conn.GetListingAsync();
        }
        /// <summary>
        /// Subscribed only when Encrypt &gt; 0. Accepts the server certificate exactly when the
        /// platform's chain and name checks report SslPolicyErrors.None.
        /// </summary>
        private static void OnValidateCertificate(FtpClient control, FtpSslValidationEventArgs e)
        {
            if (e.PolicyErrors != SslPolicyErrors.None)
            {
                // reject certificates that fail validation
                e.Accept = false;
            }
            else
            {
                // otherwise accept it
                e.Accept = true;
            }
        }
        public bool CreateDir(string remotePath)
        {
            return conn.CreateDirectory(remotePath);
        }

        /// <summary>
        /// CurRemoteFolder is updated only after SetWorkingDirectory returns, so a throwing call
        /// leaves the old value in place.
        /// </summary>
        private bool ChangeWorkingDirectory(string Path)
        {
            if (Path == null || Path.Length == 0)
            {
                AppendText("Status : Directory Was Not Found" + "\n", Color.Red);
                return false;
            }
            else
            {
                conn.SetWorkingDirectory(Path);
                CurRemoteFolder = Path;
                AppendText("Status : Current Working Directory is " + CurRemoteFolder + "\n", Color.Red);
            }
            return true;
        }
        /// <summary>
        /// Disconnects and then disposes the shared client; Dispose(true) also reaches this. The
        /// result is 1 whenever no exception occurs.
        /// </summary>
        public int Close()
        {
            conn.Disconnect();
            conn.Dispose();
            return 1;
        }

        /// <summary>
        /// Returns 1 whenever DeleteFile returns; failures surface as exceptions, not as other
        /// codes. MoveFile follows the same rule.
        /// </summary>
        public int RemoveFiles(string remotePath)
        {
            conn.DeleteFile(remotePath);
            return 1;
        }

        public int MoveFile(string fromPath,string toPath)
        {
            conn.Rename(fromPath, toPath);
            return 1;
        }

        public bool FileExists(string remotePath)
        {
            return (conn.FileExists(remotePath));
        }

        /// <summary>
        /// Any exception from the size query becomes -1.
        /// </summary>
        public long FileSize(string remotePath)
        {
            try
            {
                return conn.GetFileSize(remotePath);
            }catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Any exception gives the fixed time 2000-01-01 00:00 instead of the server's value.
        /// </summary>
        public DateTime FileLastWriteTime(string remotePath)
        {
            try
            {
                return conn.GetModifiedTime(remotePath);
            }
            catch
            {
                return new DateTime(2000, 1, 1);
            }
        }
        /// <summary>
        /// Three separate server queries fill the result. If any of them throws, all values
        /// gathered so far are dropped and a new RemoteFileInfo with its defaults is returned. Name
        /// comes from the path alone, e.g. "/a/b.txt" gives "b.txt".
        /// </summary>
        public RemoteFileInfo GetFileInfo(string remotePath)
        {
            try
            {
                RemoteFileInfo ret = new RemoteFileInfo()
                {
                    LastWriteTime = conn.GetModifiedTime(remotePath),
                    Length = conn.GetFileSize(remotePath),
                    Name = Path.GetFileName(remotePath),
                    IsDirectory = conn.DirectoryExists(remotePath)
                };
                return ret;
            }
            catch
            {
                return new RemoteFileInfo();
            }
        }
        /// <summary>
        /// Applies the stored encoding and the allowed TLS versions before each listing, then
        /// copies each listed item into a RemoteFileInfo. IsDirectory is true only for the
        /// Directory type. A null CurFolder throws at the Length check, and client errors are not
        /// caught here.
        /// </summary>
        public List<RemoteFileInfo> ListDirectory(string CurFolder)
        {
            List<RemoteFileInfo> ret = new List<RemoteFileInfo>();
            conn.Encoding = GetEncoding();
            conn.SslProtocols = System.Security.Authentication.SslProtocols.Tls12 | System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls;
            // The trailing slash is trimmed before listing; the root "/" stays "/" (FluentFTP lists
            // the working folder for an empty path).
            var item = conn.GetListing(CurFolder.Length > 1 ? CurFolder.TrimEnd('/') : CurFolder);
            for(int i=0;i<item.Length;i++)
            {
                var t=item[i];
                ret.Add(new RemoteFileInfo()
                {
                    FullName = t.FullName,
                    IsDirectory = t.Type == FtpFileSystemObjectType.Directory,
                    Name = t.Name,
                    Length = t.Size,
                    LastWriteTime = t.Modified,
                });
            }
            return ret;
        }

        /// <summary>
        /// Returns 1 only for FtpStatus.Success; any other status or any exception gives -1.
        /// </summary>
        public int Upload(string localPath, string remotePath)
        {
            Action<FtpProgress> progress;
            try
            {
                // Progress is a percentage, so 42.5 becomes FileProgress 0.425, and IsComplete is
                // set only at exactly 100. The event is raised only when a handler is attached.
                progress = p =>
                {
                    FileTransferProgressEventArgs progressEvent = new FileTransferProgressEventArgs
                    {
                        Cancel = false,
                        LocalPath = localPath,
                        FileProgress = p.Progress / 100.0,
                        IsComplete = p.Progress == 100,
                        Speed = p.TransferSpeed
                    };
                    FileTransferProgress?.Invoke(this, progressEvent);
                };
                return conn.UploadFile(localPath, remotePath,progress: progress) == FtpStatus.Success ? 1 : -1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Uses the same return codes and progress mapping as Upload. DownloadFile takes the local
        /// path first and the remote path second.
        /// </summary>
        public int Download(string remotePath, string localPath)
        {
            try
            {
                Action<FtpProgress> progress = p => FileTransferProgress?.Invoke(this, new FileTransferProgressEventArgs
                {
                    Cancel = false,
                    LocalPath = localPath,
                    FileProgress = p.Progress / 100.0,
                    IsComplete = p.Progress == 100,
                    Speed = p.TransferSpeed
                });
                return conn.DownloadFile(localPath, remotePath, progress: progress) == FtpStatus.Success ? 1 : -1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }
        /// <summary>
        /// 上传和下载进度状态
        /// </summary>
        public event FileTransferProgressEventHandler FileTransferProgress;

        #region GC回收
        /// <summary>
        /// The finalizer path passes false, so the connection is not closed from here.
        /// </summary>
        ~FTPFluentFTP()
        {
            Dispose(false);
        }
        private bool disposed = false;
        /// <summary>
        /// Closes the connection. SuppressFinalize stops the finalizer from running afterwards.
        /// </summary>
        public void Dispose()
        {

            Dispose(true);
            GC.SuppressFinalize(this);

        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Only Dispose closes the connection: on the finalizer thread the client may be
                // finalized already, and an exception there ends the process.
                if (disposing && conn != null) Close();
                if (disposing)
                {
                }
            }
            // Set on every call, so any later call to Dispose skips the close.
            this.disposed = true;

        }
        #endregion

        /// <summary>
        /// 连接时的id
        /// </summary>
        public int Id { get; set; } = 0;
        /// <summary>
        /// 此次连接存储的自定义信息，比如扩展层的ftpinof
        /// </summary>
        public object Tag { get; set; } = null;
        /// <summary>
        /// 当前远程所在目录
        /// </summary>
        public string CurRemoteFolder { get; private set; } = "";
        /// <summary>
        /// 最近一次出现错误原因
        /// </summary>
        public string LastError { get; set;} =  "";
        /// <summary>
        /// 错误的具体消息
        /// </summary>
        public string ErrorMsg { get; set; } = "";
    }
}
