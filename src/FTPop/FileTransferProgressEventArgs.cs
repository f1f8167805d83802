/*
 * Carries one file's progress to FTPop subscribers; only Cancel can be set outside the assembly,
 * and setting it stops the transfer.
 */
using System;

namespace FTPop
{
    /// <summary>
    /// 文件传输进度参数
    /// </summary>
    public sealed class FileTransferProgressEventArgs : EventArgs
    {
        public string LocalPath { get; internal set; }

        public double FileProgress { get; internal set; }

        public double Speed { get; internal set; }

        public bool Cancel { get; set; }

        public bool IsComplete { get; internal set; } = false;
    }
}
