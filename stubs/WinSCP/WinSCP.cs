// Stand-in for the WinSCP .NET assembly (WinSCPnet.dll), which no registry serves here: the
// members FTPop.FTPWinSCP calls, doing the FTP work through FluentFTP.
using FluentFTP;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;

namespace WinSCP
{
    public enum Protocol { Ftp }
    public enum FtpSecure { None, Implicit, Explicit }
    public enum TransferMode { Binary }
    public enum OverwriteMode { Overwrite }

    public sealed class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public FtpSecure FtpSecure { get; set; }
    }

    public sealed class TransferOptions
    {
        public TransferMode TransferMode { get; set; }
        public OverwriteMode OverwriteMode { get; set; }
    }

    public class OperationResultBase
    {
        public List<Exception> Failures { get; } = new List<Exception>();
        public bool IsSuccess => Failures.Count == 0;
        /// <summary>Throws the first failure, if any.</summary>
        public void Check()
        {
            if (Failures.Count > 0) throw Failures[0];
        }
    }
    public sealed class TransferOperationResult : OperationResultBase { }
    public sealed class RemovalOperationResult : OperationResultBase { }

    public sealed class RemoteFileInfo
    {
        public string Name { get; internal set; }
        public string FullName { get; internal set; }
        public bool IsDirectory { get; internal set; }
        public long Length { get; internal set; }
        public DateTime LastWriteTime { get; internal set; }
    }

    public sealed class RemoteDirectoryInfo
    {
        public List<RemoteFileInfo> Files { get; } = new List<RemoteFileInfo>();
    }

    public sealed class FileTransferProgressEventArgs : EventArgs
    {
        /// <summary>Full path of the file being sent (local on upload, remote on download).</summary>
        public string FileName { get; internal set; }
        /// <summary>0 to 1.</summary>
        public double FileProgress { get; internal set; }
        /// <summary>Set to true to stop the transfer.</summary>
        public bool Cancel { get; set; }
    }
    public delegate void FileTransferProgressEventHandler(object sender, FileTransferProgressEventArgs e);

    public sealed class Session : IDisposable
    {
        private FtpClient conn;
        public event FileTransferProgressEventHandler FileTransferProgress;

        public bool Opened => conn != null && conn.IsConnected;

        public void Open(SessionOptions options)
        {
            if (Opened) throw new InvalidOperationException("Session is already opened");
            var c = new FtpClient(options.HostName, options.PortNumber, new NetworkCredential(options.UserName, options.Password));
            if (options.FtpSecure != FtpSecure.None)
            {
                c.EncryptionMode = options.FtpSecure == FtpSecure.Implicit ? FtpEncryptionMode.Implicit : FtpEncryptionMode.Explicit;
                c.ValidateCertificate += (s, e) => e.Accept = e.PolicyErrors == SslPolicyErrors.None;
            }
            try { c.Connect(); }
            catch { c.Dispose(); throw; }
            conn = c;
        }

        public void Close()
        {
            conn?.Disconnect();
            conn?.Dispose();
            conn = null;
        }

        public void Dispose() => Close();

        private FtpClient Conn => conn ?? throw new InvalidOperationException("Session is not opened");

        // A path ending in a slash names a folder: the file keeps its own name there.
        private static string Target(string path, string source) =>
            path.EndsWith("/") || path.EndsWith("\\") ? path + Path.GetFileName(source.Replace('\\', '/')) : path;

        private Action<FtpProgress> Progress(string fileName) => p =>
        {
            var e = new FileTransferProgressEventArgs { FileName = fileName, FileProgress = p.Progress / 100.0 };
            FileTransferProgress?.Invoke(this, e);
            if (e.Cancel) throw new OperationCanceledException("Transfer cancelled");
        };

        private TransferOperationResult Transfer(Func<FtpStatus> work)
        {
            var r = new TransferOperationResult();
            try
            {
                if (work() == FtpStatus.Failed) r.Failures.Add(new IOException("Transfer failed"));
            }
            catch (Exception ex) { r.Failures.Add(ex); }
            return r;
        }

        /// <summary>Uploads one local file (binary, overwriting); remove deletes the local file after.</summary>
        public TransferOperationResult PutFiles(string localPath, string remotePath, bool remove = false, TransferOptions options = null)
        {
            // Uploads exactly one file, taking the path literally, and ignores options, so it
            // always sends binary and overwrites. WinSCP also accepts wildcards and honours the
            // TransferOptions it is given.
            var r = Transfer(() => Conn.UploadFile(localPath, Target(remotePath, localPath), FtpRemoteExists.Overwrite, false, FtpVerify.None, Progress(localPath)));
            if (remove && r.IsSuccess) File.Delete(localPath);
            return r;
        }

        /// <summary>Downloads one remote file (binary, overwriting); remove deletes the remote file after.</summary>
        public TransferOperationResult GetFiles(string remotePath, string localPath, bool remove = false, TransferOptions options = null)
        {
            // As with PutFiles, this takes one literal path and ignores options, whereas WinSCP
            // takes wildcards and applies the options.
            var r = Transfer(() => Conn.DownloadFile(Target(localPath, remotePath), remotePath, FtpLocalExists.Overwrite, FtpVerify.None, Progress(remotePath)));
            if (remove && r.IsSuccess) Conn.DeleteFile(remotePath);
            return r;
        }

        private static RemoteFileInfo ToInfo(FtpListItem t) => new RemoteFileInfo
        {
            Name = t.Name,
            FullName = t.FullName,
            IsDirectory = t.Type == FtpFileSystemObjectType.Directory,
            Length = t.Size,
            LastWriteTime = t.Modified,
        };

        /// <summary>The file or folder's information; throws when it is not there.</summary>
        public RemoteFileInfo GetFileInfo(string path) =>
            ToInfo(Conn.GetObjectInfo(path, true) ?? throw new FileNotFoundException("File or folder '" + path + "' does not exist.", path));

        /// <summary>True for an existing file or folder.</summary>
        public bool FileExists(string path) => Conn.GetObjectInfo(path) != null;

        public RemoteDirectoryInfo ListDirectory(string path)
        {
            var ret = new RemoteDirectoryInfo();
            foreach (var t in Conn.GetListing(path)) ret.Files.Add(ToInfo(t));
            return ret;
        }

        /// <summary>Removes a file, or a folder with its content.</summary>
        public RemovalOperationResult RemoveFiles(string path)
        {
            var r = new RemovalOperationResult();
            try
            {
                // Removes one literal path, where WinSCP also accepts a wildcard mask.
                if (GetFileInfo(path).IsDirectory) Conn.DeleteDirectory(path);
                else Conn.DeleteFile(path);
            }
            catch (Exception ex) { r.Failures.Add(ex); }
            return r;
        }

        public void MoveFile(string sourcePath, string targetPath) => Conn.Rename(sourcePath, Target(targetPath, sourcePath));

        public void CreateDirectory(string path)
        {
            if (!Conn.CreateDirectory(path, false)) throw new IOException("Folder '" + path + "' already exists.");
        }
    }
}
