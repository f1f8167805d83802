/*
 * Runs the same checks on both IFTP implementations, FluentFTP and WinSCP, against the local FTP
 * server from TestEnv. Make records every client it builds so Dispose can dispose them all and
 * delete this instance's local temp folder. Connect opens a client and creates a fresh remote
 * folder named after the implementation plus eight hex digits, so tests do not see each other's
 * files. Where the two implementations return different codes, the assertions pick the expected
 * value per implementation.
 */
using ExtendUI.FTPManager;
using FTPop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Both IFTP implementations against the FTP server tests/run.sh starts (an empty writable root).
    /// </summary>
    public class FtpTests : IDisposable
    {
        /// <summary>
        /// Each theory runs once per name; Make maps "WinSCP" to FTPWinSCP and anything else to
        /// FTPFluentFTP.
        /// </summary>
        public static TheoryData<string> Impls => new TheoryData<string> { "FluentFTP", "WinSCP" };

        /// <summary>
        /// A new local folder per test instance, removed with its contents in Dispose.
        /// </summary>
        readonly string local = Path.Combine(Path.GetTempPath(), "ftptests-" + Guid.NewGuid().ToString("N"));

        readonly List<IFTP> made = new List<IFTP>();

        public FtpTests() => Directory.CreateDirectory(local);
        public void Dispose()
        {
            // Each implementation is cast to IDisposable, so both must implement it or Dispose
            // throws.
            made.ForEach(f => ((IDisposable)f).Dispose());
            Directory.Delete(local, true);
        }

        IFTP Make(string impl)
        {
            var f = impl == "WinSCP" ? new FTPWinSCP() : (IFTP)new FTPFluentFTP();
            made.Add(f);
            return f;
        }

        /// <summary>
        /// Port 0 means the server's port from TestEnv; tests pass 1 to reach a port with no
        /// server.
        /// </summary>
        static FTPInfo Info(string remoteDir = "/", int port = 0) => new FTPInfo
        {
            IP = "127.0.0.1", Port = port == 0 ? TestEnv.FtpPort : port,
            UserName = TestEnv.FtpUser, Pwd = TestEnv.FtpPwd, RemoteDir = remoteDir
        };

        /// <summary>Opens a connection and gives it a fresh remote folder of its own.</summary>
        IFTP Connect(string impl, out string dir, IFTP ftp = null)
        {
            // A caller may pass a client it prepared, so handlers attached before Open see every
            // transfer.
            ftp ??= Make(impl);
            Assert.Equal(1, ftp.Open(Info()));
            // The leading slash makes the folder absolute, independent of where the login lands.
            dir = "/" + impl + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(ftp.CreateDir(dir));
            return ftp;
        }

        string LocalFile(string name, int size)
        {
            var path = Path.Combine(local, name);
            // Byte i is i*7 cut to its low eight bits, so the content repeats every 256 bytes and
            // differs between neighbours, enough to compare a download byte for byte.
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray());
            return path;
        }

        [Theory, MemberData(nameof(Impls))]
        public void Open_ConnectsAndFluentFtpEntersRemoteDir(string impl)
        {
            // Only the folder is needed, so the first connection closes right away.
            Connect(impl, out var dir).Close();
            var ftp2 = Make(impl);
            Assert.Equal(1, ftp2.Open(Info(dir)));
            // a relative name lands in RemoteDir for FluentFTP, in the login folder for WinSCP
            Assert.Equal(1, ftp2.Upload(LocalFile("rel.txt", 10), "rel.txt"));
            Assert.Equal(impl == "FluentFTP", ftp2.FileExists(dir + "/rel.txt"));
            // Root listings give FullName with the leading slash, matching dir.
            Assert.Contains(ftp2.ListDirectory("/"), x => x.FullName == dir && x.IsDirectory);
            Assert.Equal(1, ftp2.Close());
        }

        [Theory, MemberData(nameof(Impls))]
        public void Open_FailsWithoutInfoOrServer(string impl)
        {
            Assert.Equal(-1, Make(impl).Open(null));
            // Nothing listens on port 1: FluentFTP answers -2, WinSCP -1.
            Assert.Equal(impl == "FluentFTP" ? -2 : -1, Make(impl).Open(Info("/", 1)));
            // A wrong password gives the same codes as an unreachable server.
            Assert.Equal(impl == "FluentFTP" ? -2 : -1, Make(impl).Open(new FTPInfo { IP = "127.0.0.1", Port = TestEnv.FtpPort, UserName = TestEnv.FtpUser, Pwd = "wrong" }));
            // FluentFTP also fails when it cannot enter RemoteDir; WinSCP does not use it
            var ftp = Make(impl);
            Assert.Equal(impl == "FluentFTP" ? -2 : 1, ftp.Open(Info("/nodir")));
            // Closed whether the open succeeded or not.
            ftp.Close();
        }

        [Theory, MemberData(nameof(Impls))]
        public void CreateDir_ListDirectory(string impl)
        {
            var f = Connect(impl, out var dir);
            Assert.True(f.CreateDir(dir + "/sub"));
            // Creating a folder that already exists answers false.
            Assert.False(f.CreateDir(dir + "/sub"));
            f.Upload(LocalFile("a.bin", 300), dir + "/a.bin");
            // Sorted by name because the server's listing order is not relied on.
            var list = f.ListDirectory(dir + "/").OrderBy(x => x.Name).ToList();
            Assert.Equal(new[] { "a.bin", "sub" }, list.Select(x => x.Name));
            Assert.Equal(new[] { false, true }, list.Select(x => x.IsDirectory));
            Assert.Equal(300, list[0].Length);
            // FullName joins folder and name with one slash despite the trailing slash passed
            // above.
            Assert.Equal(dir + "/a.bin", list[0].FullName);
        }

        [Theory, MemberData(nameof(Impls))]
        public void Upload_ReportsProgressToComplete(string impl)
        {
            var ftp = Make(impl);
            var events = new List<FileTransferProgressEventArgs>();
            // Attached before Connect, which is why the prepared client is passed into it.
            ftp.FileTransferProgress += (s, e) => events.Add(e);
            Connect(impl, out var dir, ftp);
            var src = LocalFile("up.bin", 200000);
            Assert.Equal(1, ftp.Upload(src, dir + "/up.bin"));
            // The final event reports the complete transfer with progress 1 and the local source
            // path.
            Assert.Contains(events, e => e.IsComplete && e.FileProgress == 1 && e.LocalPath == src);
            Assert.Equal(200000, ftp.FileSize(dir + "/up.bin"));
            // A missing local file gives -1 on FluentFTP and -2 on WinSCP, and nothing is created
            // remotely.
            Assert.Equal(impl == "FluentFTP" ? -1 : -2, ftp.Upload(Path.Combine(local, "none.bin"), dir + "/none.bin"));
            Assert.False(ftp.FileExists(dir + "/none.bin"));
        }

        [Theory, MemberData(nameof(Impls))]
        public void Download_MakesFolderAndFailsOnMissingFile(string impl)
        {
            var ftp = Make(impl);
            var done = false;
            // done stays true once any event reports completion.
            ftp.FileTransferProgress += (s, e) => done |= e.IsComplete;
            Connect(impl, out var dir, ftp);
            var src = LocalFile("src.bin", 5000);
            ftp.Upload(src, dir + "/f.bin");
            // Reset after the upload so only the download's events count.
            done = false;
            // The "new" folder does not exist yet; Download has to create it.
            var dst = Path.Combine(local, "new", "f.bin");
            Assert.Equal(1, ftp.Download(dir + "/f.bin", dst));
            Assert.True(done);
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(dst));
            // A missing remote file answers -1 from both implementations.
            Assert.Equal(-1, ftp.Download(dir + "/missing.bin", Path.Combine(local, "m.bin")));
        }

        [Fact]
        public void WinSCPDownload_FileChangedDuringTransfer_IsIncomplete()
        {
            var ftp = Make("WinSCP");
            // A second client on its own connection to replace the file while WinSCP downloads it.
            var other = Connect("FluentFTP", out _);
            string dir = null;
            // the remote file grows (through another connection) as the download completes
            ftp.FileTransferProgress += (s, e) =>
            {
                // The handler also fires for the upload, whose local path ends in small.bin, so
                // the name filter limits it to the download; dir is set by Connect before any
                // transfer.
                if (e.IsComplete && e.LocalPath.EndsWith("grow.bin")) other.Upload(LocalFile("big.bin", 9000), dir + "/grow.bin");
            };
            Connect("WinSCP", out dir, ftp);
            ftp.Upload(LocalFile("small.bin", 1000), dir + "/grow.bin");
            // WinSCP reports -3, and the local copy keeps the 1000 bytes read before the change.
            Assert.Equal(-3, ftp.Download(dir + "/grow.bin", Path.Combine(local, "grow.bin")));
            Assert.Equal(1000, new FileInfo(Path.Combine(local, "grow.bin")).Length);
        }

        [Theory, MemberData(nameof(Impls))]
        public void FileSizeTimeAndInfo_OfFileMissingFileAndClosed(string impl)
        {
            var ftp = Connect(impl, out var dir);
            ftp.Upload(LocalFile("i.bin", 1234), dir + "/i.bin");
            Assert.True(ftp.FileExists(dir + "/i.bin"));
            Assert.Equal(1234, ftp.FileSize(dir + "/i.bin"));
            // A one-day window on each side tolerates server clock and time zone differences.
            Assert.InRange(ftp.FileLastWriteTime(dir + "/i.bin"), DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            var info = ftp.GetFileInfo(dir + "/i.bin");
            Assert.Equal(("i.bin", 1234L, false), (info.Name, info.Length, info.IsDirectory));
            Assert.InRange(info.LastWriteTime, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));

            Assert.False(ftp.FileExists(dir + "/no.bin"));
            Assert.Equal(-1, ftp.FileSize(dir + "/no.bin"));
            // FluentFTP answers MinValue for a missing file itself; WinSCP's failure gives 2000-01-01
            Assert.True(ftp.FileLastWriteTime(dir + "/no.bin") <= new DateTime(2000, 1, 1));
            Assert.Equal(1, ftp.Close());
            // After Close, both calls fail: the fixed fallback time and a size of -1.
            Assert.Equal(new DateTime(2000, 1, 1), ftp.FileLastWriteTime(dir + "/i.bin"));
            Assert.Equal(-1, ftp.FileSize(dir + "/i.bin"));
        }

        [Theory, MemberData(nameof(Impls))]
        public void MoveFile_RemoveFiles_Close(string impl)
        {
            var ftp = Connect(impl, out var dir);
            ftp.CreateDir(dir + "/to");
            ftp.Upload(LocalFile("m.bin", 10), dir + "/m.bin");
            Assert.Equal(1, ftp.MoveFile(dir + "/m.bin", dir + "/to/m2.bin"));
            Assert.False(ftp.FileExists(dir + "/m.bin"));
            Assert.True(ftp.FileExists(dir + "/to/m2.bin"));
            Assert.Equal(1, ftp.RemoveFiles(dir + "/to/m2.bin"));
            Assert.False(ftp.FileExists(dir + "/to/m2.bin"));
            // Only WinSCP is checked for removing a file that is already gone: -1.
            if (impl == "WinSCP") Assert.Equal(-1, ftp.RemoveFiles(dir + "/to/m2.bin"));
            Assert.Equal(1, ftp.Close());
        }
    }
}
