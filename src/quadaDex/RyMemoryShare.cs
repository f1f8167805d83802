/*
 * Reads a value that another process placed at the start of a named memory-mapped region,
 * returning null or a default when it can't.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace quadaDex
{
    /// <summary>
    /// 共享内存：读取其它进程写入命名内存映射区开头的数值(如窗口句柄)
    /// </summary>
    public static class RyMemoryShare
    {
        /// <summary>
        /// 读取命名内存映射区开头的一个type类型的值，映射区不存在时返回null
        /// </summary>
        /// <param name="size">映射区大小</param>
        /// <param name="type">值类型，如typeof(Int64)</param>
        /// <param name="name">映射区名称</param>
        public static object ReadFromMemory(int size, Type type, string name)
        {
            try
            {
                using (var mmf = MemoryMappedFile.OpenExisting(name, MemoryMappedFileRights.Read))
                using (var view = mmf.CreateViewAccessor(0, size, MemoryMappedFileAccess.Read))
                {
                    // Only the first Marshal.SizeOf(type) bytes are copied, e.g. 8 for Int64, then
                    // pinned so PtrToStructure can read them in the machine's byte order.
                    var bytes = new byte[Marshal.SizeOf(type)];
                    view.ReadArray(0, bytes, 0, bytes.Length);
                    var h = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    try { return Marshal.PtrToStructure(h.AddrOfPinnedObject(), type); }
                    finally { h.Free(); }
                }
            }
            catch
            {
                // Any exception, from a missing region to missing read rights, yields null.
                return null;
            }
        }

        /// <summary>
        /// 读取命名内存映射区里的Int64，映射区不存在时返回def
        /// </summary>
        public static long ReadFromMemory(string name, long def)
        {
            // A 1024-byte view is requested, but only its first 8 bytes are read as the Int64.
            object o = ReadFromMemory(1024, typeof(Int64), name);
            return o == null ? def : (long)o;
        }
    }
}
